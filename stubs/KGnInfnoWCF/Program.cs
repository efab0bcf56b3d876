// Sustituto del servidor de aplicaciones Kactus (servicio IKGnInfnoWCF): un programa de consola
// que atiende el contrato IAppServerWcf por net.tcp, responde desde lo que recibe
// e imprime una linea por cada llamada.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KGnInfnoBD.ServiceReference;

namespace KGnInfnoWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IAppServerWcf
    {
        #region "Variables"

        private Dictionary<string, List<byte[]>> registros = new Dictionary<string, List<byte[]>>();
        private Dictionary<string, object> parametros = new Dictionary<string, object>();
        #endregion

        #region "Metodos AppServer"

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Console.WriteLine("AS_ApplyUpdates " + ProviderName);
            if (!registros.ContainsKey(ProviderName))
                registros[ProviderName] = new List<byte[]>();
            registros[ProviderName].Add((byte[])Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Console.WriteLine("AS_GetRecords " + ProviderName + " " + Count);
            if (!registros.ContainsKey(ProviderName))
                throw new FaultException("Proveedor desconocido: " + ProviderName);
            List<byte[]> lista = registros[ProviderName];
            if (Count != -1)
                lista = lista.Take(Count).ToList();
            RecsOut = lista.Count;
            return lista.SelectMany(registro => registro).ToArray();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Console.WriteLine("AS_DataRequest " + ProviderName);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Console.WriteLine("AS_GetProviderNames");
            return string.Join(",", registros.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Console.WriteLine("AS_GetParams " + ProviderName);
            object valor;
            parametros.TryGetValue(ProviderName, out valor);
            return valor;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Console.WriteLine("AS_RowRequest " + ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Console.WriteLine("AS_Execute " + ProviderName + " " + CommandText);
            parametros[ProviderName] = Params;
        }

        #endregion

        #region "Metodos Kap"

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + pDataIN[0]);
            if (string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pDataOUT = new object[0];
                pStError = "Falta el usuario o la clave";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Console.WriteLine("Generic " + string.Join(",", pDataIN));
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Console.WriteLine("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Console.WriteLine("BuscarPathProgramaArreglo " + pStTipUsua + " " + pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)(programa + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Console.WriteLine("GenerarRMT " + string.Join(",", pDataIN));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Console.WriteLine("AsignaEmpresa " + pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pDataOUT = new object[0];
                pStError = "La sentencia esta vacia";
                return 1;
            }
            Console.WriteLine("EjecutarSQL " + pDataIN[0]);
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }

        #endregion
    }

    public class Program
    {
        /// <summary>
        /// Abre el servicio en la direccion dada (net.tcp://host:puerto/servicio)
        /// </summary>
        public static ServiceHost Abrir(string direccion)
        {
            ServiceHost host = new ServiceHost(typeof(ServidorKactus));
            host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.Transport), direccion);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            string direccion = (args.Length > 0) ? args[0] : "net.tcp://localhost:8523/KGnInfnoWCF";
            Abrir(direccion);
            Console.WriteLine("KGnInfnoWCF atendiendo en " + direccion);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}

/*
 * Exposes to COM a proxy that forwards calls to a remote WCF service channel and reports service
 * errors as COMException. Set_Appserver must run first: it stores the server and service names and
 * builds the channel in com, which every other method uses. ProgramLogin records its input so that
 * InicializaServer can later rebuild the channel and log in again with the same data. The AS_
 * methods, except AS_Execute, rebuild the channel and retry once when it raises a
 * CommunicationException; the Kap methods do not reconnect. Dispose closes or aborts the channel
 * currently held.
 */
using System;
using KactusDiscovery;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace KGnInfnoBD
{
    /// <summary>
    /// AutoDual gives COM callers a class interface that works both late-bound through the ProgID
    /// and early-bound, so all public members are reachable from COM.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KGnInfnoBD.KGnInfno")]
    [Guid("78AE9026-C393-4FD0-9202-5851FF0BD48A")]
    [ComVisible(true)]
    public class KGnInfno : IKGnInfno, Midas.IAppServer, IDisposable
    {
        #region "Variables"

        /// <summary>
        /// Channel proxy to the remote service. It is null until Set_Appserver runs and is replaced
        /// on each Set_Appserver or InicializaServer call. A call made while it is null throws
        /// NullReferenceException, which the general catch blocks wrap in a COMException.
        /// </summary>
        ServiceReference.IAppServerWcf com;
        /// <summary>
        /// Last input given to ProgramLogin, replayed by InicializaServer after a reconnect. It is
        /// set before the remote call, so it holds the data even when that login failed.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private String g_Txterror;
        /// <summary>
        /// Fixed text reported after the exception type name for timeouts, and in several methods
        /// for communication errors. It tells the user the inactivity time was exceeded and asks
        /// them to sign in again.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Server and service names from the last Set_Appserver call, which InicializaServer reuses
        /// to build a new channel.
        /// </summary>
        private String g_servidor;
        private String g_servicio;
        #endregion

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public KGnInfno()
        {

        }

        /// <summary>
        /// Rebuilds the channel and logs in again with the stored g_data_in, so it needs an earlier
        /// Set_Appserver and ProgramLogin. Any nonzero login result becomes a COMException carrying
        /// the error text, including the -1 that ProgramLogin returns on timeout. The login outputs
        /// overwrite g_data_out and g_Txterror.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_servicio);
            if(ProgramLogin(g_data_in, out g_data_out, out g_Txterror) != 0)
                throw new COMException(g_Txterror);
        }

        #region "Metodos SQLClient"

        public void Set_Appserver(string pStServidor, string pStServicio)
        {
            g_servidor = pStServidor;
            g_servicio = pStServicio;

            // A new channel is built on every call, and Dispose acts only on the one stored in
            // com.
            com = new ServiceWrapper<ServiceReference.IAppServerWcf>(pStServidor, pStServicio).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its catch must come first.
            // Otherwise a service-side fault would trigger a reconnect and retry instead of being
            // reported.
            try
            {
                object retorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, so the COM caller receives a Null
                // value rather than a null reference.
                return (retorno == null) ? DBNull.Value : retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // The channel failed, so it is rebuilt and logged in again, and the call is
                // repeated once. The retry sits outside the try, so a second failure reaches the
                // caller as the raw exception, not a COMException.
                InicializaServer();
                object retorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (retorno == null) ? DBNull.Value : retorno;
            }
            catch (System.TimeoutException e)
            {
                // Timeouts are reported with the type name and the inactivity message instead of
                // the exception's own text.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped with its type name followed directly by its
                // message, for instance a NullReferenceException when Set_Appserver was never
                // called.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The contract needs a string and an object array, so missing values are normalised
            // before the call, starting with a null CommandText becoming an empty string.
            if (CommandText == null) CommandText = "";
            if (Params is DBNull) Params = "";

            object[] Parametros;
            // Params becomes an object array. An array passes through unchanged and any other
            // value is wrapped in a one-element array: DBNull turns into "" and then [""], 5 into
            // [5], and null into [null].
            if (Params is object[] && !(Params is DBNull))
            {
                Parametros =(object[])Params;
            }else{
                Parametros = new object[1];
                Parametros[0]=Params;
            }
            try
            {
                object retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parametros, ref OwnerData);
                // Params is reset to an empty string after the call, so values the service writes
                // back into Parametros are not handed to the COM caller.
                Params = "";
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                // The retry reuses the same Parametros array and OwnerData on the freshly
                // logged-in channel.
                object retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parametros, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Datos;
            // DBNull becomes a one-element array holding an empty string, and any other value must
            // already be an object array. The cast runs before the try, so a non-array Data throws
            // InvalidCastException without COMException wrapping.
            if (Data is DBNull)
            {
                Datos = new object[1];
                Datos[0] = "";
            }
            else
            {
                Datos = (object[])Data;
            }
            try
            {
                return  com.AS_DataRequest(ProviderName, Datos);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Datos);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Same single reconnect-and-retry as in AS_ApplyUpdates.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // The retry passes the caller's OwnerData reference again, so the value the second
                // call writes is the one returned.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Unlike the other AS_ methods, a communication failure here is not retried. It is
                // only wrapped, keeping its original message.
                throw new COMException(e.Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region "Metodos Kap"


        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the cast and the remote call, so InicializaServer
                // replays it even if this attempt fails.
                g_data_in = p_data_in;
                // A non-array input throws InvalidCastException, which the last catch turns into a
                // COMException carrying only the message.
                object[] pDataIN = (object[])p_data_in;
                object[] pDataOUT;
                int retorno = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                //Controla si el canal está Faulted para IIS
                if (((IClientChannel)com).State != CommunicationState.Opened)
                {
                    throw new COMException(e.Message);
                }
                else
                {
                    throw new COMException(e.Message);
                }
            }
            catch (System.TimeoutException e)
            {
                // A timeout is not thrown. The method returns -1, sets the output to a boxed 0 and
                // the error text to the exception message, so callers must check the return value.
                p_data_out = 0;
                p_txtError = e.Message;
                return -1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] datos;
            // DBNull becomes [""] as in AS_DataRequest. The cast sits outside the try, so a
            // non-array input throws InvalidCastException unwrapped.
            if (pDataIN is DBNull)
            {
                datos = new object[1];
                datos[0] = "";
            } else {
                datos = (object[])pDataIN;
            }
            
            try
            {
                object[] datosOUT;
                    int retorno = com.Generic(datos, out datosOUT);
                    pDataOUT = datosOUT;
                    return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // No reconnect here. The original message is replaced by the type name and the
                // inactivity message.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // The Kap methods from here on put two spaces between the type name and the
                // message.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array pArrPrograma surfaces as a
                // COMException naming InvalidCastException.
                object[] datos = (object[])pArrPrograma;
                object[] datosOUT;
                com.BuscarPathProgramaArreglo(datos,  pStParams,  pStTipUsua,  pStCodUsua, out datosOUT);
                // The service's object array is returned to COM as a plain object.
                pDataOUT = datosOUT;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] datos = (object[])pDataIN;
                return com.GenerarRMT(datos);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] datos = (object[])pDataIN;
                com.AsignaEmpresa(datos);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                
                object[] datos = (object[])pDataIN;
                object[] datosOUT;
                // The service's status code is passed back unchanged together with its error text
                // and output array.
                int retorno = com.EjecutarSQL(datos, out datosOUT, out pStError);
                pDataOUT = datosOUT;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        #endregion


        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel canal = (IClientChannel)com;
                // A faulted channel is aborted because calling Close on a faulted WCF channel
                // throws. Any other state is closed normally. Nothing happens if Set_Appserver
                // never ran.
                if (canal.State == CommunicationState.Faulted)
                {
                    canal.Abort();
                }
                else
                {
                    canal.Close();
                }
            }
        }
    }
}

/*
 * Drives KGnInfno end to end against a ServidorKactus host that the constructor opens in this
 * process on a free loopback port. xUnit builds a new instance per test, so each test gets its own
 * host, client and captured output. Calls with little to return are checked through the lines the
 * server prints, which land in salida. Stored records and params live in the per-session service
 * object and carry only within one test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using KGnInfnoBD;
using Xunit;

namespace KGnInfnoBD.Tests
{
    /// <summary>
    /// Cada prueba usa KGnInfno como el cliente COM, contra el servidor sustituto abierto en un puerto libre
    /// </summary>
    public class KGnInfnoTests : IDisposable
    {
        private ServiceHost host;
        private KGnInfno kgninfno = new KGnInfno();
        private StringWriter salida = new StringWriter();

        public KGnInfnoTests()
        {
            // Port 0 lets the system choose an unused port; the listener stops at once so the host
            // can bind that port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            string servidor = "localhost:" + ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = KGnInfnoWCF.Program.Abrir("net.tcp://" + servidor + "/KGnInfnoWCF");
            // The server shares this process, so each line it prints per call goes into salida
            // from here on.
            Console.SetOut(salida);
            kgninfno.Set_Appserver(servidor, "KGnInfnoWCF");
        }

        public void Dispose()
        {
            // Abort ends the host and its sessions without waiting, even when a call is still
            // blocked.
            host.Abort();
        }

        private int Login(string clave, out object datosOUT, out string error)
        {
            return kgninfno.ProgramLogin(new object[] { "usuario", clave }, out datosOUT, out error);
        }

        [Fact]
        public void ProgramLogin_AceptaUsuarioYRechazaClaveVaciaOTiempoVencido()
        {
            object datosOUT;
            string error;
            Assert.Equal(0, Login("clave", out datosOUT, out error));
            Assert.Equal(new object[] { "usuario" }, (object[])datosOUT);
            Assert.Equal(1, Login("", out datosOUT, out error));
            Assert.Equal("Falta el usuario o la clave", error);
            // Reads the private com field by reflection and cuts its OperationTimeout to one
            // second, so the stalled login below fails fast.
            IContextChannel canal = (IContextChannel)typeof(KGnInfno).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kgninfno);
            canal.OperationTimeout = TimeSpan.FromSeconds(1);
            // Console.SetOut installs a writer synchronized on itself, so holding this lock keeps
            // the server's Console.WriteLine in ProgramLogin from returning.
            lock (Console.Out)
            {
                // El servidor queda detenido al imprimir la llamada: el login vence su tiempo
                Assert.NotEqual(0, Login("clave", out datosOUT, out error));
            }
        }

        [Fact]
        public void Generic_DevuelveLosDatosYConvierteDBNull()
        {
            object datosOUT;
            Assert.Equal(2, kgninfno.Generic(new object[] { "a", "b" }, out datosOUT));
            Assert.Equal(new object[] { "a", "b" }, (object[])datosOUT);
            // The server echoes its input and returns the length, so 1 and { "" } show KGnInfno
            // sends DBNull as a one-element array holding an empty string.
            Assert.Equal(1, kgninfno.Generic(DBNull.Value, out datosOUT));
            Assert.Equal(new object[] { "" }, (object[])datosOUT);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            // The server runs here and answers DateTime.Now, so its date must lie between the two
            // local readings.
            DateTime antes = DateTime.Now;
            DateTime fecha = kgninfno.BuscarFechaServidor();
            Assert.InRange(fecha, antes, DateTime.Now);
        }

        [Fact]
        public void SalidasEmpresaYRMT_LleganAlServidor()
        {
            kgninfno.ActualizarSalidas("PROG01");
            kgninfno.AsignaEmpresa(new object[] { "EMP7" });
            Assert.Equal(2, kgninfno.GenerarRMT(new object[] { "R1", "R2" }));
            string impreso = salida.ToString();
            Assert.Contains("ActualizarSalidas PROG01", impreso);
            Assert.Contains("AsignaEmpresa EMP7", impreso);
            Assert.Contains("GenerarRMT R1,R2", impreso);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DaUnaRutaPorPrograma()
        {
            object datosOUT;
            kgninfno.BuscarPathProgramaArreglo(new object[] { "nomina", "ctas" }, "-x", "A", "u1", out datosOUT);
            Assert.Equal(new object[] { "nomina.exe -x", "ctas.exe -x" }, (object[])datosOUT);
        }

        [Fact]
        public void EjecutarSQL_DevuelveLaSentenciaORechazaLaVacia()
        {
            object datosOUT;
            string error;
            Assert.Equal(0, kgninfno.EjecutarSQL(new object[] { "select 1" }, out datosOUT, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])datosOUT);
            Assert.Equal(1, kgninfno.EjecutarSQL(new object[] { "" }, out datosOUT, out error));
            Assert.Equal("La sentencia esta vacia", error);
        }

        [Fact]
        public void Proveedor_GuardaYDevuelveLosRegistros()
        {
            object dueno = null;
            int errores;
            // The server returns null, so expecting DBNull.Value shows KGnInfno turns a null
            // result into DBNull.
            Assert.Equal(DBNull.Value, kgninfno.AS_ApplyUpdates("clientes", Encoding.ASCII.GetBytes("uno"), 0, out errores, ref dueno));
            Assert.Equal(0, errores);
            kgninfno.AS_ApplyUpdates("clientes", Encoding.ASCII.GetBytes("dos"), 0, out errores, ref dueno);
            Assert.Equal("clientes", kgninfno.AS_GetProviderNames());
            object parametros = "p";
            int registros;
            // Count -1 asks for every record; the server joins the stored bytes in order, so "uno"
            // and "dos" come back as "unodos" with 2 records, and Params "p" is expected back as
            // an empty string.
            object datos = kgninfno.AS_GetRecords("clientes", -1, out registros, 0, null, ref parametros, ref dueno);
            Assert.Equal("unodos", Encoding.ASCII.GetString((byte[])datos));
            Assert.Equal(2, registros);
            Assert.Equal("", parametros);
        }

        [Fact]
        public void ExecuteParamsYPeticiones_Responden()
        {
            object dueno = null;
            object parametros = "id=5";
            kgninfno.AS_Execute("clientes", "delete", ref parametros, ref dueno);
            Assert.Contains("AS_Execute clientes delete", salida.ToString());
            Assert.Equal("id=5", kgninfno.AS_GetParams("clientes", ref dueno));
            Assert.Equal("fila", kgninfno.AS_RowRequest("clientes", "fila", 0, ref dueno));
            // The server returns Data.Length, so 1 shows DBNull reaches it as a one-element array.
            Assert.Equal(1, kgninfno.AS_DataRequest("clientes", DBNull.Value));
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            object parametros = DBNull.Value;
            object dueno = null;
            int registros;
            // The server throws FaultException for an unknown provider; the client must surface it
            // as COMException keeping the fault text.
            COMException error = Assert.Throws<COMException>(() => kgninfno.AS_GetRecords("nadie", -1, out registros, 0, "", ref parametros, ref dueno));
            Assert.Contains("Proveedor desconocido: nadie", error.Message);
        }

        [Fact]
        public void SesionPerdida_DaElMensajeDeInactividad()
        {
            object datosOUT;
            string error;
            Login("clave", out datosOUT, out error);
            // Aborting the host after login breaks the session, so the next call must fail with
            // the inactivity message.
            host.Abort();
            COMException falla = Assert.Throws<COMException>(() => kgninfno.BuscarFechaServidor());
            Assert.Contains("El tiempo de inactividad ha sido superado", falla.Message);
        }

        [Fact]
        public void Dispose_CierraLaSesion()
        {
            kgninfno.Dispose();
            Assert.Throws<COMException>(() => kgninfno.BuscarFechaServidor());
        }
    }
}

/*
 * Logs in through KGnInfno to the server and service given as the first two arguments, with user
 * and key as the next two, and prints the server date only when the login returns 0.
 */
using System;
using KGnInfnoBD;

namespace Cliente
{
    /// <summary>
    /// Hace la parte del cliente COM: Cliente.exe servidor servicio usuario clave
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            KGnInfno kgninfno = new KGnInfno();
            kgninfno.Set_Appserver(args[0], args[1]);
            object datosOUT;
            string error;
            int retorno = kgninfno.ProgramLogin(new object[] { args[2], args[3] }, out datosOUT, out error);
            Console.WriteLine("ProgramLogin: " + retorno + " " + error);
            if (retorno == 0)
                Console.WriteLine("Fecha del servidor: " + kgninfno.BuscarFechaServidor());
            kgninfno.Dispose();
        }
    }
}

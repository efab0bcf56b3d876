/*
 * Declares the COM-visible contract, with a fixed interface GUID, that KGnInfno implements for COM
 * clients. Set_Appserver must be called before any other member, because it builds the service
 * channel that every other call uses.
 */
using System;
using System.Runtime.InteropServices;

namespace KGnInfnoBD
{
    [Guid("33540AA4-3E88-4C58-8DCB-F68C33DE4169")]
    [ComVisible(true)]
    public interface IKGnInfno
    {
        void Set_Appserver(string pStServidor, string pStServicio);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}

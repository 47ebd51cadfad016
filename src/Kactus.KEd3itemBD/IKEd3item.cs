/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the operations beyond the
 * data-provider calls: server setup, login, generic calls, server date, SQL execution and related
 * requests.
 */
using System;
using System.Runtime.InteropServices;
namespace KEd3itemBD
{
    [Guid("850C8424-6C5A-4389-B36D-2D8D56FAD1CB"),
    ComVisible(true)]
    public interface IKEd3item
    {
        /// <summary>
        /// The implementation builds its service channel here, so this must be called before any
        /// other member.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);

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

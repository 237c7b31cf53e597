/*
 * Declares the COM-visible contract, fixed by its Guid, that KactusComBridge implements; each call
 * is forwarded to the remote service, with COM variants passed as object.
 */
namespace KBiHsidiBD {
    using System.Runtime.InteropServices;
    
    [ComVisible(true)]
    [Guid("B386C702-DAF8-48E6-AD80-0BF62969CE14")]
    public interface IKactusComBridge {
        /// <summary>
        /// Call this first: it builds the channel every other member uses.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        int Generic(object pDataIN, out object pDataOUT);
        
        System.DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}

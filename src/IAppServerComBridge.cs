/*
 * Declares the COM-visible interface for the bridge's operations beyond Midas, Set_Appserver and
 * ProgramLogin included; array arguments travel as object, which COM sees as a variant, and the
 * implementing class casts them to object[] before forwarding.
 */
using System;
using System.Runtime.InteropServices;

namespace LegacyAppServerBridge
{
    [ComVisible(true)]
    [Guid("040A182E-84EE-4EA8-9DE1-7C97D66D307F")]
    public interface IAppServerComBridge
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }

}

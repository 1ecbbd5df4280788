/*
 * Lets COM clients call a session-based WCF service through the Midas IAppServer calls and a set
 * of extra operations, each forwarded to the channel held in com. Set_Appserver has to run first:
 * it builds the channel and keeps host and port, while ProgramLogin keeps the login payload. On a
 * communication error, and in a few methods also on a timeout, a method calls InicializaServer,
 * which builds a new channel from the kept endpoint and replays the kept login, and then repeats
 * its call once. Other failures reach the caller as a COMException, and Dispose closes or aborts
 * the channel.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace LegacyAppServerBridge
{
    /// <summary>
    /// AutoDual gives the class its own dual interface, so COM clients can bind to every public
    /// member, not only to those of the interfaces it lists.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("C7A3F829-F7C8-4701-B18C-86B23D11A7E0")]
    [ProgId("KNmBeUPCBD.KNmBeUPC")]
    public class AppServerComBridge : IAppServerComBridge, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver; a call made before that throws NullReferenceException, which
        /// the general catch of the method turns into a COMException.
        /// </summary>
        ServiceReference.IAppServerWcfContract com = null;
        /// <summary>
        /// Fixed Spanish text saying the inactivity time was exceeded and asking the user to log in
        /// again; methods that do not retry report it in place of the exception's own message on
        /// timeouts, and some also on communication errors.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login payload last passed to ProgramLogin and replayed by InicializaServer; while it is
        /// still null, the replay casts null to object[] and sends null.
        /// </summary>
        object g_data_in = null;
        /// <summary>
        /// Outputs of the replayed login; g_Txterror becomes the text of the COMException when that
        /// login fails.
        /// </summary>
        object g_data_out = null;
        string g_Txterror = null;
        /// <summary>
        /// Endpoint saved by Set_Appserver so that InicializaServer can reconnect to the same
        /// server.
        /// </summary>
        string g_host = null;
        string g_port = null;

        /// <summary>
        /// Does no setup; the instance can serve no call until Set_Appserver has run.
        /// </summary>
        public AppServerComBridge()
        {
        }

        /// <summary>
        /// Rebuilds the channel and logs in again, and returns normally only when the new login
        /// succeeds, so the caller can repeat its request on the new session.
        /// </summary>
        private void InicializaServer()
        {
            // Also aborts the old channel and replaces com, so the retry that follows uses the new
            // one.
            Set_Appserver(g_host, g_port);

            // A result of 1 counts as login failure. ProgramLogin returns 0 also when the connection
            // itself fails again, and then sets g_data_out to the integer 0 rather than an array.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1 || g_data_out is int)
            {
                throw (new COMException(g_Txterror));
            }

        }

        #region IAppServerComBridge Members

        /// <summary>
        /// Stores the endpoint values first so that later reconnects can reuse them. The old
        /// channel, which may be faulted, is aborted before it is replaced.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            if (com != null)
                ((IClientChannel)com).Abort();
            // The contract requires a session, so each new channel starts a session of its own;
            // that is why InicializaServer logs in again after calling this method.
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IAppServerWcfContract>(host, port).Channel;

        }

        #region Midas.IAppServer Members

        /// <summary>
        /// Forwards the update and retries once after reconnecting, on communication errors and on
        /// timeouts alike.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result becomes DBNull.Value, which COM interop passes as a null variant
                // rather than an empty one.
                if (datos == null)
                    return DBNull.Value;
                return datos;

            }
            catch (FaultException ex)
            {
                // Faults carry the server's own message, so only that text is passed on, without
                // the type name.
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                // The retry runs inside a catch clause, so an exception it throws skips the
                // catches below and leaves the method unconverted.
                InicializaServer();
                object datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (datos == null)
                    return DBNull.Value;
                return datos;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (datos == null)
                    return DBNull.Value;
                return datos;
            }
            catch (Exception ex)
            {
                // The type name is joined to the message with no separator, e.g.
                // "System.NullReferenceException" followed directly by "Object reference not set
                // to an instance of an object."
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// Brings the arguments into the shapes the contract needs, a string command and an
        /// object[] of parameters, and hands the server's parameter array back through Params.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // DBNull becomes "", which the else branch below then wraps, so the server receives a
            // one-element array holding "".
            if (Params is DBNull)
                Params = "";
            object[] PARAMS;

            // An array passes as it is; any other single value, such as the integer 5, is wrapped
            // as { 5 }.
            if (Params is Object[])
                PARAMS = (object[])Params;
            else
            {
                PARAMS = new object[1];
                PARAMS[0] = Params;
            }
            try
            {
                object datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref PARAMS, ref OwnerData);
                // The server's PARAMS, with any output values, go back to the caller.
                Params = PARAMS;
                return datos;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref PARAMS, ref OwnerData);
                Params = PARAMS;
                return datos;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref PARAMS, ref OwnerData);
                Params = PARAMS;
                return datos;
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// DBNull becomes a one-element array holding ""; any other value is cast to object[]
        /// before the try, so a value of another type raises InvalidCastException without passing
        /// through the catches below.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] PARAMS;
            if(!(Data is DBNull))
                PARAMS = (object[])Data;
            else
            {
                PARAMS = new object[1];
                PARAMS[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, PARAMS);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                // Only communication errors lead to a reconnect here; a timeout is reported with
                // the inactivity message instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, PARAMS);
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// Same handling as AS_DataRequest: one retry after reconnecting on a communication error,
        /// the inactivity message on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        public object AS_GetParams(string ProviderName,ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// Row and RequestType go to the server unchanged; errors are handled as in AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName,  Row,  RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }
        /// <summary>
        /// Never reconnects: a communication error is reported with its own message and no type
        /// name, and Params goes to the server without the DBNull handling of AS_GetRecords.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }

        #endregion

        /// <summary>
        /// Sends the login to the server and returns its result code; connection failures and
        /// timeouts are not thrown but reported through a return value of 0, p_data_out and
        /// p_txtError.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast and the call, so even a payload that fails here is what
                // InicializaServer will replay later.
                g_data_in = p_data_in;
                object[] miData = (object[])p_data_in;
                object[] miDataOut;
                int resultado = com.ProgramLogin(miData, out miDataOut, out p_txtError);
                p_data_out = miDataOut;
                return resultado;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {                
                // Other failures, including an InvalidCastException when p_data_in is not an
                // array, give only the message.
                throw (new COMException(ex.Message));
            }
        }

        /// <summary>
        /// DBNull input is sent as a one-element array holding "", and any other value is cast
        /// before the try. No reconnect is tried: communication errors and timeouts both give the
        /// type name and the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] PARAMS;
            if (pDataIN is DBNull)
            {
                PARAMS = new Object[1];
                PARAMS[0] = "";
            }
            else
                PARAMS = (object[])pDataIN;
            
            try
            {
                object[] Data;
                int PID = com.Generic(PARAMS, out Data);
                pDataOUT = Data;
                return PID;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + ex.Message));
            }
        }

        /// <summary>
        /// Like the methods after it up to AsignaEmpresa, never reconnects and puts two spaces
        /// between the type name and the text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                 com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// The program array is cast to object[] inside the try, so a non-array argument is
        /// reported through the general catch; the server's result array comes back through
        /// pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma,string pStParams,string pStTipUsua,string pStCodUsua,out Object pDataOUT)
        {
            try
            {
                object[] miData = (object[])pArrPrograma;
                object[] miDataOut;
                com.BuscarPathProgramaArreglo(miData, pStParams, pStTipUsua, pStCodUsua, out miDataOut);
                pDataOUT = miDataOut;
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Returns the server's integer result, with no retry.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                object[] miData = (object[])pDataIN;
                return com.GenerarRMT(miData);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }

        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                object[] miData = (object[])pDataIN;
                com.AsignaEmpresa(miData);
            }
            catch (FaultException ex)
            {
                throw (new COMException(ex.Message));
            }
            catch (CommunicationException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (TimeoutException ex)
            {
                throw (new COMException(ex.GetType().FullName + "  " + Message));
            }
            catch (Exception ex)
            {                
                throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Retries once after reconnecting on communication errors and timeouts, like
        /// AS_ApplyUpdates; pStError carries the server's error text.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError)
        {
				try
				{
					object[] miData = (object[])pDataIN;
					object[] miDataOut;
					int resultado = com.EjecutarSQL(miData, out miDataOut, out pStError);
					pDataOUT = miDataOut;
					return resultado;
				}
				catch (FaultException ex)
				{
					throw (new COMException(ex.Message));
				}
				catch (CommunicationException)
				{
					InicializaServer();
					// The cast is repeated because the locals of the try block are out of scope in
					// the catch.
					object[] miData = (object[])pDataIN;
					object[] miDataOut;
					int resultado = com.EjecutarSQL(miData, out miDataOut, out pStError);
					pDataOUT = miDataOut;
					return resultado;
				}
				catch (TimeoutException)
				{
					InicializaServer();
					object[] miData = (object[])pDataIN;
					object[] miDataOut;
					int resultado = com.EjecutarSQL(miData, out miDataOut, out pStError);
					pDataOUT = miDataOut;
					return resultado;
				}
				catch (Exception ex)
				{
					throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
				}

        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Closing a faulted channel throws, so a faulted one is aborted instead; com keeps its
        /// reference afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                    ((IClientChannel)com).Close();
            }
        }

        #endregion
    }
}

/*
 * Exposes a COM class that forwards each data-provider (IAppServer) call and each extra operation
 * to a session-based WCF service through one channel proxy. Set_Appserver must run first to build
 * the channel, then ProgramLogin to open the session. Both store their inputs so InicializaServer
 * can rebuild the channel and log in again. Variant arguments from COM are reshaped into object
 * arrays before each call. Service errors are rethrown as COMException, except where a method
 * reconnects and retries once or where ProgramLogin reports the error through its out values.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using System.ServiceModel;
using System.ServiceModel.Channels;
using KactusDiscovery;
using KEd3itemBD.ServiceReference;

namespace KEd3itemBD
{
    /// <summary>
    /// AutoDual generates a dual class interface, so COM clients can also reach the IAppServer
    /// members and Dispose through this class, not only the IKEd3item members.
    /// </summary>
    [Guid("9F95EF08-4DF3-45A9-869E-4491029EA50B"),
    ProgId("KEd3itemBD.KEd3item"),
    ClassInterface(ClassInterfaceType.AutoDual),
    ComVisible(true)]
    
    public class KEd3item :IKEd3item, IAppServer, IDisposable
    {
        /// <summary>
        /// Appended directly after the exception type name on communication and timeout errors,
        /// e.g. "System.TimeoutException" followed at once by this text; the methods from
        /// BuscarFechaServidor on insert two spaces between them.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        #region Variables

        /// <summary>
        /// Channel proxy for the WCF contract. It is null until Set_Appserver runs and is replaced
        /// by each later Set_Appserver call, including the one InicializaServer makes.
        /// </summary>
        IKEd3itemWCF com;

        #endregion


        #region Variables para reinicio de conexion
        /// <summary>
        /// Login input saved by ProgramLogin, so InicializaServer can replay the same login on a
        /// new channel.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receive the out values of a replayed login; g_Txterror becomes the COMException message
        /// when the replay returns 1.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Endpoint arguments saved by Set_Appserver for reuse by InicializaServer.
        /// </summary>
        string g_valueA;
        string g_valueB;
        #endregion


        #region IAppServer Members

        /// <summary>
        /// Returns DBNull.Value in place of null, so a COM caller receives a null variant rather
        /// than an empty one. On communication or timeout errors it reconnects but does not retry,
        /// so the caller gets a COMException and must send the update again.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result ?? DBNull.Value;
            }
            catch (FaultException fault)
            {
                // FaultException derives from CommunicationException, so this clause has to stay
                // before the CommunicationException clause or it could never be reached. The
                // service's fault text is passed through unchanged.
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                // The channel is rebuilt and the login replayed before this throw. If that replay
                // returns 1, its error text is thrown in place of this message.
                throw new COMException(communicationException.GetType().FullName + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                // Forzar una reconexion.
                InicializaServer();
                throw new COMException(tiemoutException.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Adapts the COM arguments to the typed contract. A null CommandText becomes "", DBNull
        /// Params becomes "", and any non-array Params is wrapped in a one-element array, so DBNull
        /// ends up as [""] and a string "x" as ["x"].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }

            if (Params is System.DBNull)
            {
                Params = "";
            }

            object[] tmp_Params;
            if (Params is object[] && !(Params is System.DBNull))
            {
                tmp_Params = (object[])Params;
            }
            else
            {
                tmp_Params = new object[1];
                tmp_Params[0] = Params;
            }

            try
            {
                object rs = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmp_Params, ref OwnerData);
                // The caller always gets Params back as "", whatever the service wrote into
                // tmp_Params.
                Params = "";
                return rs;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                // Retries once on the rebuilt channel with the same arguments. An exception from
                // this retry is not caught by the later catch clauses and reaches the caller
                // unwrapped.
                object rs = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmp_Params, ref OwnerData);
                Params = "";
                return rs;
            }
            catch (TimeoutException tiemoutException)
            {
                // Forzar una reconexion.
                InicializaServer();
                // Timeouts get the same reconnect and single retry as communication errors.
                object rs = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmp_Params, ref OwnerData);
                Params = "";
                return rs;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Any non-DBNull Data is cast to object[]. The cast sits outside the try, so a non-array
        /// value raises InvalidCastException rather than a COMException, and null passes through as
        /// a null array. DBNull becomes [""].
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] tmp_Data;
            if (!(Data is System.DBNull))
            {
                tmp_Data = (object[])Data;
            }
            else
            {
                tmp_Data = new object[1];
                tmp_Data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, tmp_Data);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                // Communication errors reconnect and retry once, while timeouts below only report,
                // without reconnecting.
                return com.AS_DataRequest(ProviderName, tmp_Data);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest pattern: one reconnect and retry on communication errors, and
        /// a plain COMException on timeouts.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by reference both to the service and back to the COM caller,
        /// including on the retry path.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row and RequestType go to the service unchanged. Only communication errors trigger the
        /// reconnect and retry.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never reconnects. Communication errors surface as a COMException carrying only the WCF
        /// message, and timeouts as the type name plus Message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #region Métodos adicionales
        /// <summary>
        /// The input is saved before the call, so a later reconnect can replay this login even if
        /// the call fails. p_data_in must be an object[]; the cast is inside the try, so any other
        /// value becomes a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] pado_datos = (object[])p_data_in;
                object[] pdado_datos;

                int retorno = com.ProgramLogin(pado_datos, out pdado_datos, out p_txtError);
                p_data_out = pdado_datos;

                return retorno;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Communication and timeout errors do not throw here. The caller gets 0, a boxed 0
                // as data and the WCF message as error text, so the check for 1 in
                // InicializaServer does not fire in this case.
                p_data_out = 0;
                p_txtError = communicationException.Message;
                return 0;
            }
            catch (TimeoutException tiemoutException)
            {
                p_data_out = 0;
                p_txtError = tiemoutException.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// DBNull input becomes [""]. Other values are cast to object[] outside the try, so a
        /// non-array raises InvalidCastException unwrapped.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] tmp_pDataIN;
            if (pDataIN is DBNull)
            {
                tmp_pDataIN = new object[1];
                tmp_pDataIN[0] = "";
            }
            else
            {
                tmp_pDataIN = (object[])pDataIN;
            }

            try
            {
                object[] tmp_pDataOut;
                int ret = com.Generic(tmp_pDataIN, out tmp_pDataOut);
                pDataOUT = tmp_pDataOut;

                return ret;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Neither communication errors nor timeouts reconnect here; the caller only gets
                // the type name and Message.
                throw new COMException(communicationException.GetType().FullName + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + Message);
            }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + ex.Message);
           }

        }

        /// <summary>
        /// Returns the service's date and time. Errors are reported as type name, two spaces and
        /// text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + "  " + ex.Message);
           }
        }

        /// <summary>
        /// pStCodProg is forwarded as is, and nothing comes back on success.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + "  " + ex.Message);
           }
        }

        /// <summary>
        /// pArrPrograma must be an object[]. The cast is inside the try, so any other value becomes
        /// a COMException naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] tmp_pArrPrograma = (object[])pArrPrograma;
                object[] tmp_pDataOUT;

                com.BuscarPathProgramaArreglo(tmp_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out tmp_pDataOUT);
                pDataOUT = tmp_pDataOUT;
                return;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + "  " + ex.Message);
           }
        }

        /// <summary>
        /// Returns the service's integer result unchanged; the input must be an object[], as in
        /// BuscarPathProgramaArreglo.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] tmp_pDataIN = (object[])pDataIN;
                return com.GenerarRMT(tmp_pDataIN);
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
           catch (Exception ex)
           {
               throw new COMException(ex.GetType().FullName + "  " + ex.Message);
           }
        }

        /// <summary>
        /// Forwards the array to the service with no result. Errors are reported without any
        /// reconnect.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] tmp_pDataIN = (object[])pDataIN;
                com.AsignaEmpresa(tmp_pDataIN);
                return;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);

            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Like AS_ApplyUpdates, this method reconnects on communication and timeout errors but
        /// does not retry, so the caller must run the statement again after the COMException.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] tmp_pDataIN = (object[])pDataIN;
                object[] tmp_pDataOut;

                // pStError comes straight from the service's out parameter. The integer result is
                // returned unchanged.
                int ret = com.EjecutarSQL(tmp_pDataIN, out tmp_pDataOut, out pStError);
                pDataOUT = tmp_pDataOut;

                return ret;
            }
            catch (FaultException fault)
            {
                throw new COMException(fault.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Forzar una reconexion.
                InicializaServer();
                throw new COMException(communicationException.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tiemoutException)
            {
                // Forzar una reconexion.
                InicializaServer();
                throw new COMException(tiemoutException.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the saved endpoint values and replays the saved login,
        /// treating a result of 1 as failure and throwing its error text. ProgramLogin returns 0 on
        /// communication and timeout errors, so a reconnect to an unreachable server returns
        /// without throwing here, and the caller's own throw or retry follows.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// Stores the arguments for later reconnects and builds a new channel proxy through
        /// ServiceWrapper. All other members depend on this proxy.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            com = new ServiceWrapper<IKEd3itemWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            if (com != null)
            {
                // A faulted WCF channel cannot be closed gracefully, because Close would throw, so
                // it is aborted instead. Otherwise Close ends the session in an orderly way.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }
    }
}

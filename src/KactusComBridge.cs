/*
 * Exposes a remote app server to COM clients: each public method, both the Midas.IAppServer AS_*
 * calls and the IKactusComBridge operations, unwraps COM variants into the arrays the
 * IKactusService contract expects and forwards the call over a WCF channel. Set_Appserver must run
 * first to build the channel, and ProgramLogin records its input so InicializaServer can rebuild
 * the channel and log in again with the same values. Some methods retry once after such a
 * reconnect on a communication or timeout error; the others report the error. Most errors reach
 * the caller as COMException, and Dispose releases the channel.
 */
namespace KBiHsidiBD {
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using KactusDiscovery;
    using KBiHsidiBD.ServiceReference;
    
    /// <summary>
    /// AutoDual generates a class interface with every public member, including the
    /// Midas.IAppServer methods, and the ProgId is the name COM clients use to create the object.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("BC1149F0-5C85-47AF-83D5-6E3646A80796")]
    [ProgId("KBiHsidiBD.KBiHsidi")]
    public class KactusComBridge : IKactusComBridge, Midas.IAppServer, IDisposable {
        
        /// <summary>
        /// Spanish text asking the user to log in again after inactivity; several methods send it,
        /// after the exception type name, in place of the message of a communication or timeout
        /// error.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        
        /// <summary>
        /// Null until Set_Appserver runs and replaced on each reconnect; Set_Appserver and Dispose
        /// cast it to IClientChannel to abort or close it.
        /// </summary>
        private IKactusService service;
        
        /// <summary>
        /// Last input given to ProgramLogin, kept so InicializaServer can repeat the login after
        /// rebuilding the channel.
        /// </summary>
        private object g_data_in;
        
        /// <summary>
        /// Output of the login repeated by InicializaServer.
        /// </summary>
        private object g_data_out;
        
        /// <summary>
        /// Error text of the repeated login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        
        /// <summary>
        /// Endpoint values from the last Set_Appserver call, reused by InicializaServer to rebuild
        /// the channel.
        /// </summary>
        private string g_valueA;
        
        private string g_valueB;
        
        /// <summary>
        /// COM creation through the ProgId needs a public parameterless constructor; no channel
        /// exists yet, so Set_Appserver must be called before any remote call.
        /// </summary>
        public KactusComBridge() {
        }
        
        /// <summary>
        /// Restores a session after a lost connection: a new channel is built from the saved
        /// endpoint values and the saved login is sent again, because the contract requires a
        /// session and the new channel starts a fresh one.
        /// </summary>
        private void InicializaServer() {
            this.Set_Appserver(this.g_valueA, this.g_valueB);
            // A login result of 1 counts as failure and its error text is sent back to COM.
            // ProgramLogin also returns 1 on connection or timeout errors.
            if ((this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)) {
                throw new COMException(this.g_Txterror);
            }
        }
        
        /// <summary>
        /// The two values are stored before the channel is built, so a later reconnect uses the
        /// same endpoint settings. The old channel is aborted before it is replaced.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB) {
            this.g_valueA = valueA;
            this.g_valueB = valueB;
            // On the first call there is no channel yet, so nothing is aborted.
            if ((service != null)) {
                ((IClientChannel)(service)).Abort();
            }
            service = new ServiceWrapper<IKactusService>(valueA, valueB).Channel;
        }
        
        private void OnChannelFaulted(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// Retries once, after InicializaServer, on a communication or timeout error; server faults
        /// and other errors are reported as COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            object s_AS_ApplyUpdates;
            try {
                s_AS_ApplyUpdates = service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply is returned as DBNull.Value, which COM interop marshals as a Null
                // variant instead of an empty one.
                return ((s_AS_ApplyUpdates == null) 
                            ? System.DBNull.Value
                            : s_AS_ApplyUpdates);
            }
            catch (FaultException fe) {
                // FaultException derives from CommunicationException, so this catch must stay
                // first; otherwise a server fault would start a reconnect and a second call.
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                // If the reconnect or the repeated call throws, that exception leaves the method
                // unchanged, because the sibling catch blocks below do not handle it.
                this.InicializaServer();
                s_AS_ApplyUpdates = service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return ((s_AS_ApplyUpdates == null) 
                            ? System.DBNull.Value
                            : s_AS_ApplyUpdates);
            }
            catch (TimeoutException) {
                this.InicializaServer();
                s_AS_ApplyUpdates = service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return ((s_AS_ApplyUpdates == null) 
                            ? System.DBNull.Value
                            : s_AS_ApplyUpdates);
            }
            catch (Exception e) {
                // The exception type's full name is followed directly by its message, with no
                // separator.
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Normalises the COM arguments before the call: a null CommandText becomes empty, and
        /// Params is sent as an array. For example, Params = DBNull becomes "" and then [""],
        /// Params = 5 becomes [5], and an object[] is sent as is.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
            if ((CommandText == null)) {
                CommandText = "";
            }
            if ((Params is System.DBNull)) {
                Params = "";
            }
            object[] Paramsreal;
            if (((Params is object[]) 
                        && !(Params is System.DBNull))) {
                Paramsreal = ((object[])(Params));
            }
            else {
                Paramsreal = new object[1];
                Paramsreal[0] = Params;
            }
            object s_AS_GetRecords;
            try {
                s_AS_GetRecords = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Paramsreal, ref OwnerData);
                // The caller's Params is set to an empty string after the call, so any values the
                // service returns through the ref array are not passed back.
                Params = "";
                return s_AS_GetRecords;
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                s_AS_GetRecords = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Paramsreal, ref OwnerData);
                Params = "";
                return s_AS_GetRecords;
            }
            catch (TimeoutException) {
                this.InicializaServer();
                s_AS_GetRecords = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Paramsreal, ref OwnerData);
                Params = "";
                return s_AS_GetRecords;
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Unlike AS_GetRecords, only a communication error is retried; a timeout is reported with
        /// the fixed Message text.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data) {
            object[] Datareal;
            // A DBNull argument is sent as [""]; any other value must be an object[], and this
            // cast sits before the try, so its failure is not turned into a COMException.
            if ((Data is System.DBNull)) {
                Datareal = new object[1];
                Datareal[0] = "";
            }
            else {
                Datareal = ((object[])(Data));
            }
            try {
                return service.AS_DataRequest(ProviderName, Datareal);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                return service.AS_DataRequest(ProviderName, Datareal);
            }
            catch (TimeoutException e) {
                throw new COMException((e.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Retries once after a communication error; a timeout is reported with the fixed Message
        /// text.
        /// </summary>
        public object AS_GetProviderNames() {
            try {
                return service.AS_GetProviderNames();
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                return service.AS_GetProviderNames();
            }
            catch (TimeoutException e) {
                throw new COMException((e.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Same error handling as AS_GetProviderNames; OwnerData passes through by reference.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try {
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e) {
                throw new COMException((e.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Same error handling as AS_GetProviderNames.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            try {
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e) {
                throw new COMException((e.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Never retried: a communication error is reported with its own message, and a timeout
        /// with the fixed Message text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            try {
                service.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException(ce.Message);
            }
            catch (TimeoutException e) {
                throw new COMException((e.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// It does not reconnect; InicializaServer calls this method, so a reconnect here would
        /// call back into InicializaServer.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
            try {
                // Stored before the cast and the call, so the saved input is updated even when
                // this login fails.
                this.g_data_in = p_data_in;
                // A non-array input makes this cast throw InvalidCastException, which the last
                // catch reports as a COMException with the message only.
                object[] p_data_inreal = ((object[])(p_data_in));
                object[] p_data_outreal;
                int s_ProgramLogin = service.ProgramLogin(p_data_inreal, out p_data_outreal, out p_txtError);
                p_data_out = p_data_outreal;
                return s_ProgramLogin;
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                // Connection and timeout errors do not throw here. The method returns 1, the
                // failure result, with the exception message, and the output is left empty.
                p_data_out = null;
                p_txtError = ce.Message;
                return 1;
            }
            catch (TimeoutException te) {
                p_data_out = null;
                p_txtError = te.Message;
                return 1;
            }
            catch (Exception e) {
                throw new COMException(e.Message);
            }
        }
        
        /// <summary>
        /// A DBNull input is sent as [""]; any other value must be an object[], and the cast
        /// happens outside the try.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT) {
            object[] pDataINreal;
            if ((pDataIN is System.DBNull)) {
                pDataINreal = new object[1];
                pDataINreal[0] = "";
            }
            else {
                pDataINreal = ((object[])(pDataIN));
            }
            try {
                object[] pDataOUTreal;
                int s_Generic = service.Generic(pDataINreal, out pDataOUTreal);
                pDataOUT = pDataOUTreal;
                return s_Generic;
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                // Communication and timeout errors are not retried; the message is the type name
                // joined directly to Message, as in "System.TimeoutException" followed by that
                // text.
                throw new COMException((ce.GetType().FullName + Message));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + Message));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Error messages here put two spaces between the exception type name and the text;
        /// communication and timeout errors are not retried.
        /// </summary>
        public System.DateTime BuscarFechaServidor() {
            try {
                return service.BuscarFechaServidor();
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException((ce.GetType().FullName + ("  " + Message)));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + ("  " + Message)));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }
        
        public void ActualizarSalidas(string pStCodProg) {
            try {
                service.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException((ce.GetType().FullName + ("  " + Message)));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + ("  " + Message)));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }
        
        /// <summary>
        /// The cast is inside the try, so a non-array pArrPrograma is reported as a COMException
        /// naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
            try {
                object[] pArrProgramareal = ((object[])(pArrPrograma));
                object[] pDataOUTreal;
                service.BuscarPathProgramaArreglo(pArrProgramareal, pStParams, pStTipUsua, pStCodUsua, out pDataOUTreal);
                pDataOUT = pDataOUTreal;
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException((ce.GetType().FullName + ("  " + Message)));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + ("  " + Message)));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }
        
        /// <summary>
        /// Returns the service's integer result unchanged; errors are handled as in
        /// BuscarFechaServidor.
        /// </summary>
        public int GenerarRMT(object pDataIN) {
            try {
                object[] pDataINreal = ((object[])(pDataIN));
                return service.GenerarRMT(pDataINreal);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException((ce.GetType().FullName + ("  " + Message)));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + ("  " + Message)));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }
        
        /// <summary>
        /// Sends the array to the service and returns nothing; errors are handled as in
        /// BuscarFechaServidor.
        /// </summary>
        public void AsignaEmpresa(object pDataIN) {
            try {
                object[] pDataINreal = ((object[])(pDataIN));
                service.AsignaEmpresa(pDataINreal);
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce) {
                throw new COMException((ce.GetType().FullName + ("  " + Message)));
            }
            catch (TimeoutException te) {
                throw new COMException((te.GetType().FullName + ("  " + Message)));
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }
        
        /// <summary>
        /// Retries once, after InicializaServer, on a communication or timeout error, like
        /// AS_ApplyUpdates; pStError comes from the service.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) {
            object[] pDataINreal;
            object[] pDataOUTreal;
            try {
                pDataINreal = ((object[])(pDataIN));
                int s_EjecutarSQL = service.EjecutarSQL(pDataINreal, out pDataOUTreal, out pStError);
                pDataOUT = pDataOUTreal;
                return s_EjecutarSQL;
            }
            catch (FaultException fe) {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException) {
                this.InicializaServer();
                // C# does not treat a variable assigned in the try block as definitely assigned in
                // a catch block, so the input is cast again before the repeated call.
                pDataINreal = ((object[])(pDataIN));
                int s_EjecutarSQL = service.EjecutarSQL(pDataINreal, out pDataOUTreal, out pStError);
                pDataOUT = pDataOUTreal;
                return s_EjecutarSQL;
            }
            catch (TimeoutException) {
                this.InicializaServer();
                pDataINreal = ((object[])(pDataIN));
                int s_EjecutarSQL = service.EjecutarSQL(pDataINreal, out pDataOUTreal, out pStError);
                pDataOUT = pDataOUTreal;
                return s_EjecutarSQL;
            }
            catch (Exception e) {
                throw new COMException((e.GetType().FullName + ("  " + e.Message)));
            }
        }

        /// <summary>
        /// A faulted channel is aborted because Close on a faulted WCF channel throws; otherwise
        /// Close ends the session normally.
        /// </summary>
        public void Dispose() {
            if ((service != null)) {
                if ((((IClientChannel)(service)).State == CommunicationState.Faulted)) {
                    ((IClientChannel)(service)).Abort();
                }
                else {
                    ((IClientChannel)(service)).Close();
                }
            }
        }
    }
}

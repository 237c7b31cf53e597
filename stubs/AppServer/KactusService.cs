// Stand-in for the remote application service: a plain WCF service over net.tcp that implements
// IKactusService, logs each call to its console and answers from what it receives. It is not the
// real application server; it only lets KactusComBridge run.
namespace AppServer {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using KBiHsidiBD.ServiceReference;
    
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KactusService : IKactusService {
        
        private bool loggedIn;
        
        private List<string> providers = new List<string>();
        
        /// <summary>
        /// Opens the service at net.tcp://{valueA}/{valueB}, the same two values a client passes to
        /// Set_Appserver.
        /// </summary>
        public static ServiceHost Open(string valueA, string valueB) {
            ServiceHost host = new ServiceHost(typeof(KactusService));
            host.AddServiceEndpoint(typeof(IKactusService), new NetTcpBinding(SecurityMode.None), ("net.tcp://" + valueA + "/" + valueB));
            host.Open();
            return host;
        }
        
        public static void Main(string[] args) {
            Open(args[0], args[1]);
            Console.WriteLine(("Listening at net.tcp://" + args[0] + "/" + args[1]));
            Thread.Sleep(Timeout.Infinite);
        }
        
        private static string Text(object value) {
            object[] items = value as object[];
            if ((items == null)) {
                return ((value == null) ? "null" : value.ToString());
            }
            return ("[" + string.Join(", ", items.Select(Text)) + "]");
        }
        
        /// <summary>
        /// Logs the call; every operation but ProgramLogin needs a logged-in session.
        /// </summary>
        private void Received(string operation, params object[] values) {
            Console.WriteLine((operation + " " + string.Join(" ", values.Select(Text))));
            if (operation.StartsWith("AS_") && (values.Length > 0)) {
                this.providers.Add(Text(values[0]));
            }
            if (!this.loggedIn) {
                throw new FaultException(("Session not logged in: " + operation));
            }
        }
        
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            Console.WriteLine(("ProgramLogin " + Text(pDataIN)));
            string user = (((pDataIN == null) || (pDataIN.Length == 0)) ? "" : Convert.ToString(pDataIN[0]));
            if ((user == "")) {
                pDataOUT = new object[0];
                pStError = "Login failed: the user name is missing";
                return 1;
            }
            this.loggedIn = true;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }
        
        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            this.Received("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            this.Received("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }
        
        public DateTime BuscarFechaServidor() {
            this.Received("BuscarFechaServidor");
            return DateTime.Now;
        }
        
        public void ActualizarSalidas(string pStCodProg) {
            this.Received("ActualizarSalidas", pStCodProg);
        }
        
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            this.Received("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }
        
        public int GenerarRMT(object[] pDataIN) {
            this.Received("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }
        
        public void AsignaEmpresa(object[] pDataIN) {
            this.Received("AsignaEmpresa", pDataIN);
        }
        
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            this.Received("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }
        
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            this.Received("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return (ProviderName + " " + Text(CommandText) + " " + Text(Params));
        }
        
        public object AS_DataRequest(string ProviderName, object[] Data) {
            this.Received("AS_DataRequest", ProviderName, Data);
            return Text(Data);
        }
        
        public object AS_GetProviderNames() {
            this.Received("AS_GetProviderNames");
            return string.Join(",", this.providers.Distinct());
        }
        
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            this.Received("AS_GetParams", ProviderName, OwnerData);
            return OwnerData;
        }
        
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            this.Received("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }
        
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            this.Received("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            OwnerData = CommandText;
        }
    }
}

namespace KBiHsidiBD.Tests {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using AppServer;
    using Xunit;
    
    /// <summary>
    /// Drives KactusComBridge as the COM client does, against the stand-in service on loopback.
    /// One class, so that the tests that restart the service never run beside the others.
    /// </summary>
    public class KactusComBridgeTests : IDisposable {
        
        /// <summary>
        /// Must match the literal port that Connections counts.
        /// </summary>
        private const string Address = "localhost:18523";
        
        private const string Service = "KBiHsidiWCF";
        
        /// <summary>
        /// Every test binds this same port, so the previous test's Dispose must have aborted its
        /// host first.
        /// </summary>
        private ServiceHost host = KactusService.Open(Address, Service);
        
        private List<KactusComBridge> bridges = new List<KactusComBridge>();
        
        /// <summary>
        /// Recorded before Set_Appserver, so Dispose still reaches the bridge if that call throws.
        /// </summary>
        private KactusComBridge Connect() {
            KactusComBridge bridge = new KactusComBridge();
            this.bridges.Add(bridge);
            bridge.Set_Appserver(Address, Service);
            return bridge;
        }
        
        private KactusComBridge LoggedIn() {
            KactusComBridge bridge = this.Connect();
            object dataOut;
            string error;
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "maria" }, out dataOut, out error));
            return bridge;
        }
        
        /// <summary>
        /// Only client ends have the service port as their remote port, so this counts connections
        /// toward the service, from any process.
        /// </summary>
        private static int Connections() {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Count(c => (c.RemoteEndPoint.Port == 18523) && (c.State == TcpState.Established));
        }
        
        /// <summary>
        /// Abort drops every session; existing bridges keep channels to the dead host, and the new
        /// host has no logged-in session.
        /// </summary>
        private void Restart() {
            this.host.Abort();
            this.host = KactusService.Open(Address, Service);
        }
        
        /// <summary>
        /// One try per bridge, so a failing release, such as a second Dispose, stops neither the
        /// rest nor the host abort.
        /// </summary>
        public void Dispose() {
            foreach (KactusComBridge bridge in this.bridges) {
                try {
                    bridge.Dispose();
                }
                catch (Exception) {
                }
            }
            this.host.Abort();
        }
        
        [Fact]
        public void ProgramLoginLogsInAndReturnsTheUser() {
            object dataOut;
            string error;
            Assert.Equal(0, this.Connect().ProgramLogin(new object[] { "maria" }, out dataOut, out error));
            Assert.Equal(new object[] { "maria" }, (object[])dataOut);
        }
        
        [Fact]
        public void SetAppserverAgainReleasesTheOldConnection() {
            KactusComBridge bridge = this.LoggedIn();
            // Counted after login so the bridge's connection is included; an old channel left open
            // would raise the count.
            int open = Connections();
            bridge.Set_Appserver(Address, Service);
            Assert.Equal(open, Connections());
        }
        
        [Fact]
        public void GenericReturnsCountAndDataAndSendsDBNullAsEmptyString() {
            KactusComBridge bridge = this.LoggedIn();
            object dataOut;
            Assert.Equal(2, bridge.Generic(new object[] { "a", 7 }, out dataOut));
            Assert.Equal(new object[] { "a", 7 }, (object[])dataOut);
            // DBNull.Value is expected to arrive as one empty string, giving a count of 1.
            Assert.Equal(1, bridge.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
        }
        
        [Fact]
        public void BuscarFechaServidorReturnsTheServerTime() {
            Assert.InRange(this.LoggedIn().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
        
        [Fact]
        public void ActualizarSalidasAndAsignaEmpresaReachTheService() {
            KactusComBridge bridge = this.LoggedIn();
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try {
                bridge.ActualizarSalidas("P01");
                bridge.AsignaEmpresa(new object[] { "E7", 3 });
            }
            finally {
                Console.SetOut(console);
            }
            Assert.Contains("ActualizarSalidas P01", log.ToString());
            // An object[] passed to Received's params parameter is the values array itself, so E7
            // and 3 print as separate values.
            Assert.Contains("AsignaEmpresa E7 3", log.ToString());
        }
        
        [Fact]
        public void BuscarPathProgramaArregloReturnsTheProgramArray() {
            object dataOut;
            this.LoggedIn().BuscarPathProgramaArreglo(new object[] { "PRG1", "PRG2" }, "p", "T", "U", out dataOut);
            Assert.Equal(new object[] { "PRG1", "PRG2" }, (object[])dataOut);
        }
        
        [Fact]
        public void GenerarRMTReturnsTheCount() {
            Assert.Equal(3, this.LoggedIn().GenerarRMT(new object[] { 1, 2, 3 }));
        }
        
        [Fact]
        public void EjecutarSQLReturnsDataAndError() {
            object dataOut;
            string error;
            Assert.Equal(1, this.LoggedIn().EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            Assert.Equal("", error);
        }
        
        [Fact]
        public void ProviderReadsThroughIAppServer() {
            Midas.IAppServer server = this.LoggedIn();
            int recsOut;
            object parameters = 5;
            object owner = "o";
            Assert.Equal("P  [5]", server.AS_GetRecords("P", -1, out recsOut, 0, null, ref parameters, ref owner));
            Assert.Equal(1, recsOut);
            Assert.Equal("", parameters);
            // Unlike Generic, DBNull.Value is expected to arrive here as an empty array.
            Assert.Equal("[]", server.AS_DataRequest("P", DBNull.Value));
            Assert.Equal("P", server.AS_GetProviderNames());
            Assert.Equal("o", server.AS_GetParams("P", ref owner));
            Assert.Equal("row", server.AS_RowRequest("P", "row", 0, ref owner));
        }
        
        [Fact]
        public void ProviderWritesThroughIAppServer() {
            Midas.IAppServer server = this.LoggedIn();
            int errorCount;
            object parameters = "";
            object owner = "o";
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("P", "delta", 0, out errorCount, ref owner));
            Assert.Equal(0, errorCount);
            server.AS_Execute("P", "UPDATE", ref parameters, ref owner);
            Assert.Equal("UPDATE", owner);
        }
        
        [Fact]
        public void CallsFailAsCOMException() {
            object dataOut;
            COMException fault = Assert.Throws<COMException>(() => this.Connect().Generic(new object[] { "a" }, out dataOut));
            Assert.Contains("not logged in", fault.Message);
            Assert.Throws<COMException>(() => new KactusComBridge().Generic(new object[] { "a" }, out dataOut));
            KactusComBridge disposed = this.LoggedIn();
            disposed.Dispose();
            Assert.Throws<COMException>(() => disposed.Generic(new object[] { "a" }, out dataOut));
        }
        
        [Fact]
        public void AfterARestartRetryingMembersLogInAgainAndOthersFail() {
            KactusComBridge sql = this.LoggedIn();
            Midas.IAppServer records = this.LoggedIn();
            KactusComBridge generic = this.LoggedIn();
            Midas.IAppServer execute = this.LoggedIn();
            KactusComBridge login = this.LoggedIn();
            // All five sessions are lost here; EjecutarSQL and AS_GetRecords are expected to
            // succeed through a new login, Generic and AS_Execute to fail, and ProgramLogin to
            // return 1 with null data.
            this.Restart();
            object dataOut;
            string error;
            Assert.Equal(1, sql.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            int recsOut;
            object parameters = "x";
            object owner = "";
            Assert.Equal("P  [x]", records.AS_GetRecords("P", -1, out recsOut, 0, null, ref parameters, ref owner));
            Assert.Contains("inactividad", Assert.Throws<COMException>(() => generic.Generic(new object[] { "a" }, out dataOut)).Message);
            Assert.Contains("inactividad", Assert.Throws<COMException>(() => execute.AS_Execute("P", "", ref parameters, ref owner)).Message);
            Assert.Equal(1, login.ProgramLogin(new object[] { "maria" }, out dataOut, out error));
            Assert.Null(dataOut);
            Assert.NotEmpty(error);
        }
    }
}

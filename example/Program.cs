// Plays the COM client: Example.exe host:port service user "sql text"
namespace Example {
    using System;
    using KBiHsidiBD;
    using Microsoft.VisualBasic;
    
    public static class Program {
        
        public static void Main(string[] args) {
            // Late-bound COM creation by ProgID, as a COM client does, so the class must be
            // registered for COM before this cast can succeed.
            IKactusComBridge bridge = ((IKactusComBridge)(Interaction.CreateObject("KBiHsidiBD.KBiHsidi")));
            object dataOut;
            string error;
            // Host:port and service name, which must be set before any other call.
            bridge.Set_Appserver(args[0], args[1]);
            int result = bridge.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            Console.WriteLine(("ProgramLogin: " + result + " " + error));
            // A failed login returns 1 with the reason in error.
            if ((result == 1)) {
                return;
            }
            Console.WriteLine(("BuscarFechaServidor: " + bridge.BuscarFechaServidor()));
            result = bridge.EjecutarSQL(new object[] { args[3] }, out dataOut, out error);
            // dataOut must be an object[] for this cast.
            Console.WriteLine(("EjecutarSQL: " + result + " " + string.Join(", ", ((object[])(dataOut))) + " " + error));
            ((IDisposable)(bridge)).Dispose();
        }
    }
}

using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LegacyAppServerBridge.ServiceReference;

namespace LegacyAppServerBridge.Tests
{
    /// <summary>
    /// Hosts a stand-in server in-process on a free localhost port, and a bridge pointed at it.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        /// <summary>
        /// This one object is served by every host that Open creates, so state lasts across
        /// Restart.
        /// </summary>
        protected readonly AppServer.AppServer service = new AppServer.AppServer("admin", "clave");
        protected readonly AppServerComBridge bridge = new AppServerComBridge();
        protected readonly string port;
        readonly string address;
        ServiceHost host;
        protected object data;
        protected string error;
        protected object owner = null;

        protected ServerTest()
        {
            // Port 0 lets the system pick a free port; stopping the listener frees it for the
            // host.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            address = "net.tcp://localhost:" + port + "/IAppServerWcfContract";
            Open();
            bridge.Set_Appserver("localhost", port);
        }

        void Open()
        {
            // A new ServiceHost is needed each time because a closed WCF host cannot be opened
            // again.
            host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IAppServerWcfContract), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
        }

        protected void Restart()
        {
            // Closing the host drops the bridge's open channel, which ReconnectTests relies on.
            host.Close();
            Open();
        }

        protected int Login(string password = "clave")
        {
            return bridge.ProgramLogin(new object[] { "admin", password }, out data, out error);
        }

        protected void CreateTable()
        {
            // The values are bound as ints, so codigo reads back as long: 1L and 2L.
            bridge.EjecutarSQL(new object[] { "CREATE TABLE empleados (codigo, nombre)" }, out data, out error);
            bridge.EjecutarSQL(new object[] { "INSERT INTO empleados VALUES (?, ?), (?, ?)", 1, "Ana", 2, "Luis" }, out data, out error);
        }

        public void Dispose()
        {
            // Only the host is closed; the bridge is left as is.
            host.Close();
        }
    }
}

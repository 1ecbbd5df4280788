// Stand-in for the application server: hosts AppServer for the library's WCF contract.
using System;
using System.ServiceModel;
using System.Threading;
using LegacyAppServerBridge.ServiceReference;

namespace AppServer
{
    static class Program
    {
        /// <summary>
        /// Arguments: port, user, password. Runs until the process is stopped.
        /// </summary>
        static void Main(string[] args)
        {
            string address = "net.tcp://localhost:" + args[0] + "/IAppServerWcfContract";
            ServiceHost host = new ServiceHost(new AppServer(args[1], args[2]));
            host.AddServiceEndpoint(typeof(IAppServerWcfContract), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            Console.WriteLine("Servidor escuchando en " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

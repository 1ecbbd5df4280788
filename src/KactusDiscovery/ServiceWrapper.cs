using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the channel for contract T. The first value is the server's host name, the second
    /// its TCP port; the service listens at net.tcp://host:port/{name of T}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string host, string port)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", host, port, typeof(T).Name));
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            Channel = factory.CreateChannel();
            // The factory goes with its channel: closing or aborting the channel aborts it.
            ((ICommunicationObject)Channel).Closed += delegate { factory.Abort(); };
        }

        public T Channel { get; private set; }
    }
}

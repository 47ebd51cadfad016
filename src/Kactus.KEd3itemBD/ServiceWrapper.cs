using System.ServiceModel;

namespace KactusDiscovery
{
    // Opens the WCF channel of contract T to the Kactus application server at net.tcp://host:port/NAME,
    // NAME being the contract's name without its leading I (IKEd3itemWCF: KEd3itemWCF).
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            EndpointAddress address = new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name.Substring(1));
            // The security mode has to match the server's binding. A mismatch shows on the first
            // call, not here.
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), address).CreateChannel();
        }
    }
}

namespace KactusDiscovery {
    using System.ServiceModel;
    
    /// <summary>
    /// Builds the session channel to the service named valueB on the application server at valueA
    /// (host and port), over net.tcp.
    /// </summary>
    internal class ServiceWrapper<T> {
        
        public ServiceWrapper(string valueA, string valueB) {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(("net.tcp://" + valueA + "/" + valueB)));
            this.Channel = factory.CreateChannel();
        }
        
        public T Channel { get; private set; }
    }
}

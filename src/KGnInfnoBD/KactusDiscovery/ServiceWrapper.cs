using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF hacia un servicio del servidor de aplicaciones Kactus
    /// </summary>
    public class ServiceWrapper<T>
    {
        private ChannelFactory<T> fabrica;

        /// <summary>
        /// valueA: servidor de aplicaciones (host o host:puerto); valueB: nombre del servicio
        /// </summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
        }

        /// <summary>
        /// Canal hacia el servicio
        /// </summary>
        public T Channel
        {
            get { return fabrica.CreateChannel(); }
        }
    }
}

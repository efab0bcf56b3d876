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
        /// servidor: host o host:puerto del servidor de aplicaciones; servicio: nombre del servicio
        /// </summary>
        public ServiceWrapper(string servidor, string servicio)
        {
            fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + servidor + "/" + servicio));
        }

        /// <summary>
        /// Canal hacia el servicio
        /// </summary>
        public T Channel
        {
            // Each read creates a new channel, so read it once and keep it.
            get { return fabrica.CreateChannel(); }
        }
    }
}

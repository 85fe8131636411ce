/*
 * Hosts a BrokerService object over WCF, exposing it through one net.tcp endpoint built from the
 * configured port.
 */
using System.Configuration;
using System.ServiceModel;

namespace Pelronix.Network.NeuronMQ.Broker
{
    public class BrokerHost :  ServiceHost
    {
        public BrokerHost(BrokerService service) : base(service)
        {
            BrokerService = service;
            addEndpoint(service.Configuration.Port);
        }

        public IMessageBrokerServiceContract BrokerService { get; }

        private void addEndpoint(int port)
        {
            var endpointAddress = string.Format("net.tcp://localhost:{0}/{1}", port,
                typeof(IMessageBrokerServiceContract).Name);

            var tcpBinding = new NetTcpBinding();
            tcpBinding.HostNameComparisonMode = HostNameComparisonMode.WeakWildcard;
            tcpBinding.Security.Mode = SecurityMode.None;
            this.AddServiceEndpoint(typeof(IMessageBrokerServiceContract), tcpBinding, endpointAddress);
        }
    }
}

/*
 * Client-side WCF proxy to the broker at the given address. It exposes its typed channel so the
 * node can call the contract operations directly.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Pelronix.Network.NeuronMQ.Node
{
    public class BrokerServiceProxy : ClientBase<IMessageBrokerServiceContract>
    {
        public BrokerServiceProxy(Binding binding, string endpoint) : base(binding, new EndpointAddress(endpoint))
        {
        }

        public IMessageBrokerServiceContract ServiceChannel => Channel;
    }
}

/*
 * Defines the sessionful WCF operations between a node and the broker. SessionMode.Required needs
 * a session-capable binding such as net.tcp, and SessionComplete is terminating, so the session
 * ends after it.
 */
using System.ServiceModel;

namespace Pelronix.Network.NeuronMQ
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IMessageBrokerServiceContract
    {
        [OperationContract(IsInitiating = true)]
        void StartSession(string nodeName);

        [OperationContract]
        void PostMessage(Message message);

        [OperationContract]
        Message GetFirst();

        [OperationContract]
        void RemoveFirst();

        [OperationContract(IsTerminating = true)]
        void SessionComplete();
    }
}

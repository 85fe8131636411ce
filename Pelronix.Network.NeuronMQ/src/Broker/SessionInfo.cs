/*
 * Pairs a WCF session id with the node name given at StartSession, plus an optional channel the
 * broker aborts when that node reconnects.
 */
using System.ServiceModel;

namespace Pelronix.Network.NeuronMQ.Broker
{
    class SessionInfo
    {
        public SessionInfo(string sessionId, string nodeName)
        {
            SessionId = sessionId;
            NodeName = nodeName;
        }

        public string SessionId { get; }
        public string NodeName { get; }
        public IContextChannel Channel { get; set; }
    }
}

/*
 * Accepts messages from remote nodes and hands out the messages addressed to them, recording which
 * node owns each WCF session. A node calls StartSession with its name first. Later calls look up
 * its SessionInfo by the current OperationContext session id: PostMessage fills in a missing
 * sender and recipient, and GetFirst and RemoveFirst work on the shared IMessageQueue's Outgoing
 * direction, filtered by that node's name. SessionComplete drops the record. Because one instance
 * serves all callers concurrently, the session list is guarded by _syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Pelronix.Network.NeuronMQ.Broker
{
    [ServiceBehavior(
    InstanceContextMode = InstanceContextMode.Single,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    UseSynchronizationContext = false)]
    public class BrokerService : IMessageBrokerServiceContract
    {
        #region Private fields

        /// <summary>
        /// Holds at most one entry per node name, because StartSession removes any earlier entry
        /// with the same name, under the lock, before it adds a new one.
        /// </summary>
        private List<SessionInfo> _sessionsInfo = new List<SessionInfo>();
        private object _syncRoot = new object();

        #endregion Private fields

        #region Public properties

        public BrokerService(BrokerConfiguration configuration, IMessageQueue messageQueue)
        {
            Configuration = configuration;
            MessageQueue = messageQueue;
        }

        public BrokerConfiguration Configuration { get; }
        public IMessageQueue MessageQueue { get; }

        #endregion Public properties

        #region IMessageBrokerServiceContract

        #region Implementation of IMessageBrokerServiceContract
        /// <summary>
        /// Used as the recipient of posted messages that name none, and as the sender stamped on
        /// messages handed out by GetFirst.
        /// </summary>
        public string InstanceName { get; set; } = "NeuronMQ-Broker";

        void IMessageBrokerServiceContract.StartSession(string nodeName)
        {
            lock (_syncRoot)
            {
                // A node that reconnects under the same name replaces its stale entry, so lookups
                // by name see only its newest session.
                closeNodeHangingConnections(nodeName);
                _sessionsInfo.Add(new SessionInfo(OperationContext.Current.SessionId, nodeName));
            }
        }

        void IMessageBrokerServiceContract.PostMessage(Message message)
        {
            SessionInfo sessionInfo;
            // First throws InvalidOperationException when the calling session never called
            // StartSession. The lock covers only this lookup; the queue add below runs outside it.
            lock (_syncRoot)
                sessionInfo = _sessionsInfo.First(s => s.SessionId ==
                                                        OperationContext.Current.SessionId);

            if (string.IsNullOrEmpty(message.From))
            {
                message.From = sessionInfo.NodeName;
            }
            
            if (string.IsNullOrEmpty(message.To))
            {
                message.To = InstanceName;
            }

            MessageQueue.Add(message, MessageDirection.Incoming);
        }

        Message IMessageBrokerServiceContract.GetFirst()
        {
            var sessionInfo = getSessionInfo();
            // Reads without removing. The node calls RemoveFirst only after it has stored the
            // message, so a failure between the two calls leaves the message queued for the next
            // exchange.
            var message = MessageQueue.GetFirstTo(sessionInfo.NodeName, MessageDirection.Outgoing);
            if (message is object)
            {
                message.From = InstanceName;
            }
            return message;
        }

        void IMessageBrokerServiceContract.RemoveFirst()
        {
            // Any exception here, including a missing session record, is discarded, so the caller
            // sees no fault.
            try
            {
                var sessionInfo = getSessionInfo();
                MessageQueue.RemoveFirstTo(sessionInfo.NodeName, MessageDirection.Outgoing);
            }
            catch (Exception) { }
        }

        void IMessageBrokerServiceContract.SessionComplete()
        {
            // getSessionInfo takes the same lock again; Monitor locks are reentrant on one thread,
            // so this nested lock does not block.
            lock (_syncRoot)
            {
                var sessionInfo = getSessionInfo();
                if (sessionInfo is object)
                    removeSessionInfo(sessionInfo);
            }
        }
        #endregion Implementation of IMessageBrokerServiceContract 
        #endregion IMessageBrokerServiceContract

        #region private methods
        private IMessageBrokerServiceContract getCallbackChannel()
        {
            return OperationContext.Current.GetCallbackChannel<IMessageBrokerServiceContract>();
        }
        /// <summary>
        /// Runs only inside StartSession's lock. It aborts the old entry's channel if one is set,
        /// ignores any error from that, and then removes the entry.
        /// </summary>
        private void closeNodeHangingConnections(string nodeKey)
        {
            var sessionInfo = _sessionsInfo.FirstOrDefault(s => s.NodeName == nodeKey);
            if (sessionInfo != null)
            {
                try
                {
                    if (sessionInfo.Channel is object)
                    {
                        sessionInfo.Channel.Abort();
                    }
                }
                catch (Exception) { }

                removeSessionInfo(sessionInfo);
            }
        }

        private SessionInfo getSessionInfo()
        {
            lock (_syncRoot)
                return _sessionsInfo
                .FirstOrDefault(i => i.SessionId == OperationContext.Current.SessionId);
        }
        /// <summary>
        /// Callers must hold _syncRoot, because List is not thread-safe; Remove deletes only the
        /// first matching reference.
        /// </summary>
        private void removeSessionInfo(SessionInfo info)
        {
            _sessionsInfo.Remove(info);
            info.Channel = null;
        }
        #endregion private methods
    }
}

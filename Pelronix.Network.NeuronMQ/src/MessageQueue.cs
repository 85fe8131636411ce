/*
 * Keeps two first-in-first-out message lists, one incoming and one outgoing, chosen by
 * MessageDirection; every read or change of either list happens under one shared lock. Add appends
 * to the tail and then raises MessageAdded outside the lock. The event is either posted to the
 * SynchronizationContext captured at construction or called directly on the adding thread.
 * Consumers look at a message with GetFirst, GetFirstFrom or GetFirstTo and take it out in a
 * separate call with RemoveFirst or RemoveFirstTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Pelronix.Network.NeuronMQ
{
    public class MessageQueue : IMessageQueue
    {
        #region Private Fields

        /// <summary>
        /// Captured only when the constructor asks for it. It stays null when
        /// SynchronizationContext.Current was null, and then handlers run on the thread that called
        /// Add.
        /// </summary>
        private SynchronizationContext _syncContext;
        /// <summary>
        /// A single lock guards both lists, so operations on incoming and outgoing messages also
        /// wait for each other.
        /// </summary>
        private object _syncRoot = new object();

        private LinkedList<Message> _incomingMessages = new LinkedList<Message>();
        private LinkedList<Message> _outgoingMessages = new LinkedList<Message>();

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueue"/> class.
        /// </summary>
        /// <param name="synchronizeWithCurrentContext">If true, when adding a message raises an
        /// event, it will be performed in current SynchronizationContext; if false, event  will
        /// be performed in caller tread.</param>
        public MessageQueue(bool synchronizeWithCurrentContext = true)
        {
            if (synchronizeWithCurrentContext)
            {
                // Current is null on threads without a context, which falls back to direct calls.
                _syncContext = SynchronizationContext.Current;
            }
        }

        #region IMessageQueue

        public event EventHandler<MessageAddedEventArgs> MessageAdded;

        public void Add(Message message, MessageDirection direction)
        {
            lock (_syncRoot)
            {
                getQueue(direction).AddLast(message);
            }
            // Raised after the lock is released, so handlers can call back into the queue without
            // blocking.
            onMessageAdded(direction);
        }


        public Message GetFirst(MessageDirection direction)
        {
            lock (_syncRoot)
            {
                var queue = getQueue(direction);
                // Looks at the head without removing it; an empty list gives null instead of
                // throwing.
                return queue.Count == 0 ? null : queue.First.Value;
            }
        }

        public Message GetFirstFrom(string from, MessageDirection direction)
        {
            lock (_syncRoot)
            {
                // Linear scan from the head; returns null when no message matches.
                return getQueue(direction).FirstOrDefault(m => m.From == from);
            }
        }

        public Message GetFirstTo(string to, MessageDirection direction)
        {
            lock (_syncRoot)
            {
                return getQueue(direction).FirstOrDefault(m => m.To == to);
            }
        }

        public void RemoveFirst(MessageDirection direction)
        {
            lock (_syncRoot)
            {
                var queue = getQueue(direction);
                if (queue.Count > 0)
                {
                    // Removing from an empty list does nothing.
                    queue.RemoveFirst();
                }
            }
        }

        public void RemoveFirstTo(string to, MessageDirection direction)
        {
            lock (_syncRoot)
            {
                // GetFirstTo takes the same lock again, which C# lock allows on the thread that
                // already holds it.
                var message = GetFirstTo(to, direction);
                if (message != null)
                {
                    getQueue(direction).Remove(message);
                }
            }
        }

        #endregion IMessageQueue

        #region Private Methods

        private LinkedList<Message> getQueue(MessageDirection direction)
        {
            // Any direction other than Incoming selects the outgoing list.
            return direction == MessageDirection.Incoming ?
                                _incomingMessages : _outgoingMessages;
        }

        private void onMessageAdded(MessageDirection direction)
        {
            void call()
            {
                MessageAdded?.Invoke(this, new MessageAddedEventArgs(direction));
            }

            if (_syncContext is object)
            {
                // Post is asynchronous, so Add returns before handlers run, and more messages may
                // be added by the time they do.
                _syncContext.Post(_ => call(), null);
            }
            else
            {
                call();
            }
        }

        #endregion Private Methods
    }
}

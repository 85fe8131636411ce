/*
 * Keeps the registered repositories in step with a messaging node in both directions. A local add,
 * update or remove reported by the aggregator is wrapped in an EntitieCudCommand, serialized and
 * queued as outgoing. Incoming messages are drained from the queue and replayed as the same
 * operation on the aggregator. Incoming messages are handled only once Open has been called. While
 * a message is being replayed, _appliedEntitie holds its entity so the change is not queued back
 * out.
 */
using System;
using Pelronix.Data.Commands;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Network.NeuronMQ;
using Pelronix.Network.NeuronMQ.Node;
using Pelronix.Wpf;

namespace Pelronix.Customers.Zenrorel.Master.DataNode
{
    /// <summary>
    /// Источник данных узла: передает изменения зарегистрированных репозиториев на сервер
    /// и применяет к ним изменения, полученные с сервера
    /// </summary>
    public class DataSource
    {
        private MessagingNode _node;
        private RepositoryAggregator _repositories = new RepositoryAggregator();
        private object _syncRoot = new object();
        /// <summary>
        /// This is compared by reference, so an echo is suppressed only if the aggregator raises
        /// DataChanged with the very instance passed to it, during that call.
        /// </summary>
        private object _appliedEntitie;

        public DataSource(MessagingNode node)
        {
            _node = node;
            _repositories.DataChanged += onDataChanged;
        }

        public void RegisterRepository(IRepository repository)
        {
            _repositories.AddRepository(repository);
        }

        public void Open()
        {
            // Subscribing before the first drain means a message added while the backlog is being
            // applied still triggers a drain. The backlog is applied before the node starts.
            _node.MessageQueue.MessageAdded += onMessageAdded;
            applyIncomingMessages();
            _node.Start();
        }

        private void onDataChanged(object sender, RepositoryDataChangedEventArgs e)
        {
            // изменение, пришедшее с сервера, обратно не отправляется
            if (ReferenceEquals(e.Entity, _appliedEntitie))
                return;

            var command = EntitieCudCommand.Create(e.Entity, e.Operation.ToString());
            _node.MessageQueue.Add(new Message { Payload = CommandSerializer.Serialize(command) }, MessageDirection.Outgoing);
        }

        private void onMessageAdded(object sender, MessageAddedEventArgs e)
        {
            if (e.Direction == MessageDirection.Incoming)
            {
                applyIncomingMessages();
            }
        }

        private void applyIncomingMessages()
        {
            // The lock lets only one thread drain the queue at a time, so two event callbacks
            // cannot apply the same head message at once.
            lock (_syncRoot)
            {
                Message message;
                while ((message = _node.MessageQueue.GetFirst(MessageDirection.Incoming)) is object)
                {
                    try
                    {
                        apply(message);
                    }
                    catch (Exception ex)
                    {
                        AppLog.Current.Error("DataSource.applyIncomingMessages");
                        AppLog.Current.Error(ex.Message);
                    }
                    // Removal follows apply even after an exception, so a message that fails to
                    // deserialize or apply is logged and dropped instead of blocking the queue.
                    _node.MessageQueue.RemoveFirst(MessageDirection.Incoming);
                }
            }
        }

        private void apply(Message message)
        {
            // Payloads that are not entity commands are ignored; the caller still removes them
            // from the queue.
            if (!(CommandSerializer.Deserialize(message.Payload) is EntitieCudCommand command))
                return;

            var entitie = EntitieSerializer.Deserialize(command.Payload);
            // An unknown operation name makes Enum.Parse throw, and the caller logs the exception.
            var operation = (RepositoryDataChangedOperation)Enum.Parse(typeof(RepositoryDataChangedOperation), command.Operation);
            _appliedEntitie = entitie;
            try
            {
                switch (operation)
                {
                    case RepositoryDataChangedOperation.Add:
                        _repositories.Add(entitie);
                        break;
                    case RepositoryDataChangedOperation.Update:
                        _repositories.Update(entitie);
                        break;
                    case RepositoryDataChangedOperation.Remove:
                        _repositories.Remove(entitie);
                        break;
                }
            }
            finally
            {
                _appliedEntitie = null;
            }
        }
    }
}

/*
 * Keeps queued messages in a SQLite table, one row per message tagged with a direction, and hands
 * them back oldest first by ordering on ROWID. Add inserts a row and then raises MessageAdded,
 * posted to the synchronization context captured at construction when there was one, otherwise
 * invoked on the calling thread. Reading and removing are separate calls: the Get methods leave
 * the row in place, while the Remove methods repeat the same lookup and delete the row it finds.
 * All database access is serialized through one lock object.
 */
using System;
using System.Linq;
using System.Threading;
using Pelronix.Network.NeuronMQ;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Customers.Zenrorel.Master.DataNode
{
    public class SqliteServerQueue : IMessageQueue
    {
        private SqliteDatabase _database;
        private SynchronizationContext _syncContext;
        /// <summary>
        /// Guards every database call, so inserts, lookups and deletes from different threads never
        /// overlap.
        /// </summary>
        private object _syncRoot = new object();

        public SqliteServerQueue(string dbPath, bool synchronizeWithCurrentContext = true)
        {
            _database = createDatabase(dbPath);
            if (synchronizeWithCurrentContext)
            {
                // Current is null on threads without a context, such as thread-pool threads, and
                // then events are raised synchronously.
                _syncContext = SynchronizationContext.Current;               
            }
        }
        
        public event EventHandler<MessageAddedEventArgs> MessageAdded;

        public void Add(Message message, MessageDirection direction)
        {
            lock(_syncRoot)
            {
                var entitie = MessageEntitie.FromMessage(message, direction);
                _database.Insert(entitie);
            }
            
            // Raised after the lock is released, so a handler that runs synchronously does not
            // hold up other threads using the queue.
            onMessageAdded(direction);
        }

        public Message GetFirst(MessageDirection direction)
        {
            MessageEntitie entitie;
            lock (_syncRoot)
                entitie = _database.Get<MessageEntitie>($"Direction = {(int)direction} order by ROWID limit 1").FirstOrDefault();
            if (entitie != null)
            {
                return entitie.ToMessage();
            }
            return null;
        }

        public Message GetFirstFrom(string from, MessageDirection direction)
        {
            MessageEntitie entitie;
            lock (_syncRoot)
                entitie = _database.Get<MessageEntitie>($"Direction = {(int)direction} and FromAddress = '{from?.Replace("'", "''")}' order by ROWID limit 1").FirstOrDefault();
            if (entitie != null)
            {
                return entitie.ToMessage();
            }
            return null;
        }

        public Message GetFirstTo(string to, MessageDirection direction)
        {
			MessageEntitie entitie;
			lock (_syncRoot)
			    entitie = _database.Get<MessageEntitie>($"Direction = {(int)direction} and ToAddress = '{to?.Replace("'", "''")}' order by ROWID limit 1").FirstOrDefault();
			if (entitie != null)
			{
				return entitie.ToMessage();
			}
			return null;
		}

        public void RemoveFirstTo(string to, MessageDirection direction)
        {
            lock (_syncRoot)
            {
				// Lookup and delete share one lock, so no other queue call can run between finding
				// the first row and deleting it.
				var entitie = _database.Get<MessageEntitie>($"Direction = {(int)direction} and ToAddress = '{to?.Replace("'", "''")}' order by ROWID limit 1").FirstOrDefault();
                if (entitie != null)
                {
                    _database.Delete(entitie);
                }
            }
        }

        public void RemoveFirst(MessageDirection direction)
        {
            lock (_syncRoot)
            {
				var entitie = _database.Get<MessageEntitie>($"Direction = {(int)direction} order by ROWID limit 1").FirstOrDefault();
                if (entitie != null)
                {
                    _database.Delete(entitie);
                }
            }
        }

        private void onMessageAdded(MessageDirection direction)
        {
            System.Action call = () =>
            {
				MessageAdded?.Invoke(this, new MessageAddedEventArgs(direction));
			};

			if (_syncContext != null)
            {
                // Post queues the call, so Add returns before the handlers run.
                _syncContext.Post(_ =>
                {
                    call();
                }, null);
            }
            else
            {
                call();
            }
        }

        private SqliteDatabase createDatabase(string dbPath)
        {
            var schema = new SqliteSchema(dbPath)
                .AddEntitie<MessageEntitie>()
                .AddIndex<MessageEntitie>("Direction")
                .AddIndex<MessageEntitie>("To")
            	.AddIndex<MessageEntitie>("From");

			// Sets the field as well as returning it, and the constructor then assigns the same
			// instance again.
			_database = new SqliteDatabase(schema);
            _database.Open();

			return _database;
        }
    }
}

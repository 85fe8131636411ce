/*
 * Tests the data node's SQLite-backed message queue on its own, then two full nodes exchanging a
 * new testee through a local broker. The queue tests add messages to one file, read heads by
 * direction or address, and reopen the file to see what persisted. The replication test builds
 * each side as the node module does and relays every incoming broker message to the other side. It
 * then polls until delivery settles before checking both databases.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pelronix.Customers.Zenrorel.Master.DataNode;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Network.NeuronMQ;
using Pelronix.Network.NeuronMQ.Broker;
using Pelronix.Network.NeuronMQ.Node;
using Xunit;

namespace Pelronix.UnitTests
{
    // Репликация данных 002 (DataNode) через брокер 003
    public class DataNodeTests
    {
        /// <summary>
        /// Each call makes a new uniquely named temp folder, so every queue and database file
        /// starts empty and no two tests share one.
        /// </summary>
        private static string newFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "pelronix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Returns null for a null message, so an empty queue head can be compared with Assert.Null
        /// or with an expected string.
        /// </summary>
        private static string text(Message message) => message is null ? null : System.Text.Encoding.UTF8.GetString(message.Payload);
        private static Message message(string to, string from, string payload) => new Message(to, from, System.Text.Encoding.UTF8.GetBytes(payload));

        [Fact]
        public void QueueIsFifoPerDirectionAndSurvivesReopen()
        {
            var path = Path.Combine(newFolder(), "Node1.db");
            var queue = new SqliteServerQueue(path, false);
            queue.Add(message("B", "A", "out1"), MessageDirection.Outgoing);
            queue.Add(message("A", "B", "in1"), MessageDirection.Incoming);
            queue.Add(message("B", "A", "out2"), MessageDirection.Outgoing);
            queue.Add(message("A", "B", "in2"), MessageDirection.Incoming);

            // GetFirst only reads the head, and RemoveFirst here touches the outgoing direction
            // alone, so in1 is still the incoming head afterwards.
            Assert.Equal("out1", text(queue.GetFirst(MessageDirection.Outgoing)));
            queue.RemoveFirst(MessageDirection.Outgoing);
            Assert.Equal("in1", text(queue.GetFirst(MessageDirection.Incoming)));

            // A second queue on the same file sees out1 gone and in1 still there, so both
            // additions and removals are kept in the file.
            var reopened = new SqliteServerQueue(path, false);
            var first = reopened.GetFirst(MessageDirection.Outgoing);
            Assert.Equal(("B", "A", "out2"), (first.To, first.From, text(first)));
            reopened.RemoveFirst(MessageDirection.Outgoing);
            Assert.Null(reopened.GetFirst(MessageDirection.Outgoing));
            Assert.Equal("in1", text(reopened.GetFirst(MessageDirection.Incoming)));
        }

        [Fact]
        public void QueueFiltersByAddressWithQuote()
        {
            // The addresses hold an apostrophe, the SQL string delimiter, and must still match
            // exactly; incoming "in" has the same recipient as toO1 and must stay out of outgoing
            // lookups.
            var queue = new SqliteServerQueue(Path.Combine(newFolder(), "Node1.db"), false);
            queue.Add(message("B", "A", "toB"), MessageDirection.Outgoing);
            queue.Add(message("O'Neil", "A", "toO1"), MessageDirection.Outgoing);
            queue.Add(message("O'Neil", "A", "in"), MessageDirection.Incoming);
            queue.Add(message("O'Neil", "D'Art", "toO2"), MessageDirection.Outgoing);

            Assert.Equal("toO1", text(queue.GetFirstTo("O'Neil", MessageDirection.Outgoing)));
            Assert.Equal("toO2", text(queue.GetFirstFrom("D'Art", MessageDirection.Outgoing)));
            Assert.Null(queue.GetFirstFrom("D'Art", MessageDirection.Incoming));

            // Only the first outgoing message to that address goes: toO2 becomes next for it, toB
            // is still the overall outgoing head, and the incoming message with the same recipient
            // is untouched.
            queue.RemoveFirstTo("O'Neil", MessageDirection.Outgoing);
            Assert.Equal("toO2", text(queue.GetFirstTo("O'Neil", MessageDirection.Outgoing)));
            Assert.Equal("toB", text(queue.GetFirst(MessageDirection.Outgoing)));
            Assert.Equal("in", text(queue.GetFirstTo("O'Neil", MessageDirection.Incoming)));
        }

        private class Side
        {
            public ZenrorelTesteesRepository Testees;
            public SqliteServerQueue Queue;
            public MessagingNode Node;
        }

        // Узел так, как его собирает DataNodeModule: SqliteServerQueue, MessagingNode и DataSource
        private static Side openSide(string name, int port)
        {
            // Each side gets its own folder, so A's and B's data databases and queue files never
            // clash; the repository is registered before the data source is opened.
            var folder = newFolder();
            var db = new ZenrorelDatabase(Path.Combine(folder, "Data.db"));
            db.Open();
            var side = new Side { Testees = new ZenrorelTesteesRepository(db.Data, null) };
            side.Queue = new SqliteServerQueue(Path.Combine(folder, name + ".db"), false);
            var config = new NodeConfiguration { Name = name, ServiceIp = "127.0.0.1:" + port, PollPeriod = 1 };
            side.Node = new MessagingNode(config, side.Queue);
            var dataSource = new DataSource(side.Node);
            dataSource.RegisterRepository(side.Testees);
            dataSource.Open();
            return side;
        }

        private static bool waitFor(Func<bool> condition)
        {
            // Polls every 100 ms for up to 30 seconds and returns false on timeout, so a stalled
            // delivery fails the assertion instead of hanging the run.
            var deadline = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        [Fact]
        public void TesteeAddedOnOneNodeReachesTheOtherAndDoesNotComeBack()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped again so
            // the broker can bind that number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // сервер: всё, что пришло от одного узла, передается другому
            var arrived = new ConcurrentQueue<string>();
            var brokerQueue = new MessageQueue(false);
            // Only incoming messages are handled: the head is read and removed, its sender
            // recorded, and the same payload queued outgoing to B if it came from A, otherwise to
            // A, with From kept as the original sender.
            brokerQueue.MessageAdded += (o, e) =>
            {
                if (e.Direction != MessageDirection.Incoming)
                    return;
                var m = brokerQueue.GetFirst(MessageDirection.Incoming);
                brokerQueue.RemoveFirst(MessageDirection.Incoming);
                arrived.Enqueue(m.From);
                brokerQueue.Add(new Message(m.From == "A" ? "B" : "A", m.From, m.Payload), MessageDirection.Outgoing);
            };
            var host = new BrokerHost(new BrokerService(new BrokerConfiguration { Port = port }, brokerQueue));
            host.Open();
            var a = openSide("A", port);
            var b = openSide("B", port);
            try
            {
                a.Testees.Add(new ZenrorelTestee
                {
                    FullName = "Иванов Иван Иванович", BirthDate = new DateTime(1980, 5, 17), RegistrationDate = new DateTime(2020, 1, 2),
                    ProfessionId = 5, TrafficId = 2, Column = "6А", TC = "ТЧ-2", VulnerablePVK = "", PersonnalNumber = "O'Neil"
                });

                // доставлено, когда брокер передал сообщение узлу B, а B его применил и удалил у себя
                Assert.True(waitFor(() => arrived.Count > 0 && brokerQueue.GetFirstTo("B", MessageDirection.Outgoing) is null
                                          && b.Queue.GetFirst(MessageDirection.Incoming) is null));
                // Single() also checks that B holds exactly one testee; the personnel number with
                // an apostrophe must survive the payload and B's database unchanged.
                var received = (ZenrorelTestee)b.Testees.Get().Single();
                Assert.Equal(("Иванов Иван Иванович", "O'Neil", 5), (received.FullName, received.PersonnalNumber, received.ProfessionId));

                // B queued nothing outgoing and the broker saw only A, so applying a received
                // change does not send it back.
                Assert.Null(b.Queue.GetFirst(MessageDirection.Outgoing));
                Assert.Equal(new[] { "A" }, arrived.ToArray());
                Assert.Single(a.Testees.Get());
            }
            finally
            {
                a.Node.Dispose();
                b.Node.Dispose();
                host.Close();
            }
        }
    }
}

/*
 * Exercises the message bus end to end. Settings come from the test assembly's own config file,
 * and a broker is hosted on the configured port, or on any free one. A node then pushes its
 * outgoing queue to the broker and pulls back the messages addressed to it. The integration test
 * starts the broker host before the node and polls both queues until the exchange has happened or
 * a deadline passes. It aborts the host in a finally block, so the host is torn down even when an
 * assertion fails. The politic test checks that the exchange event fires on Force without starting
 * the timer, and stops firing after Stop.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pelronix.Network.NeuronMQ;
using Pelronix.Network.NeuronMQ.Broker;
using Pelronix.Network.NeuronMQ.ConfigurationSections;
using Pelronix.Network.NeuronMQ.Node;
using Xunit;

namespace Pelronix.UnitTests
{
    // Шина сообщений (003): брокер и узел на петлевом адресе по настройкам из App.config сборки тестов
    public class NeuronMQTests
    {
        private static (NodeConfiguration node, BrokerConfiguration broker) readConfig()
        {
            // Maps the config file beside the test assembly explicitly, so the settings come from
            // that file whichever process hosts the tests; Single() then requires each section to
            // hold exactly one entry and throws on zero or several.
            var config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = typeof(NeuronMQTests).Assembly.Location + ".config" }, ConfigurationUserLevel.None);
            var nodes = (NodeConfigurationSection)config.GetSection("NodesConfigSection");
            var brokers = (BrokerConfigurationSection)config.GetSection("BrokersConfigSection");
            return (nodes.Nodes.Cast<NodeConfiguration>().Single(), brokers.Brokers.Cast<BrokerConfiguration>().Single());
        }

        /// <summary> Порт из настроек, а если он занят - свободный. </summary>
        private static int freePort(int preferred)
        {
            // Tries the preferred port first, then port 0, which makes the operating system choose
            // a free port whose number is read back from LocalEndpoint; a SocketException on one
            // try moves on to the next, and the method throws only when both fail.
            foreach (var port in new[] { preferred, 0 })
            {
                try
                {
                    var listener = new TcpListener(IPAddress.Any, port);
                    listener.Start();
                    var free = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    return free;
                }
                catch (SocketException) { }
            }
            throw new InvalidOperationException("Нет свободного порта");
        }

        [Fact]
        public void SectionsAreReadFromConfiguration()
        {
            var (node, broker) = readConfig();
            // The poll period is a plain number here; the integration test turns it into seconds
            // for the periodic politic.
            Assert.Equal(("TestNode", 30, 30, 1), (node.Name, node.SendTimeout, node.OpenTimeout, node.PollPeriod));
            Assert.Equal("net.tcp://127.0.0.1:27140/IMessageBrokerServiceContract", node.GetEndpointAddress());
            Assert.Equal(("TestBroker", 27140), (broker.Name, broker.Port));
            Assert.True(node.IsValid);
            // The test expects the node constructor itself to reject an empty service address with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new MessagingNode(new NodeConfiguration { ServiceIp = "" }, new MessageQueue(false)));
        }

        [Fact]
        public void NodePostsAndReceivesThroughBroker()
        {
            var (nodeConfig, brokerConfig) = readConfig();
            // The broker may move to another port, so the node's service address is rebuilt from
            // the chosen port; otherwise the node would dial the configured one.
            brokerConfig.Port = freePort(brokerConfig.Port);
            nodeConfig.ServiceIp = "127.0.0.1:" + brokerConfig.Port;

            var brokerQueue = new MessageQueue(false);
            // Two outgoing messages wait on the broker: one addressed to this node, which it
            // should pick up, and one to another node, which must stay behind.
            brokerQueue.Add(new Message(nodeConfig.Name, "Сервер", new byte[] { 7 }), MessageDirection.Outgoing);
            brokerQueue.Add(new Message("OtherNode", "Сервер"), MessageDirection.Outgoing);
            var host = new BrokerHost(new BrokerService(brokerConfig, brokerQueue));
            host.Open(TimeSpan.FromSeconds(30));
            try
            {
                var nodeQueue = new MessageQueue(false);
                // From and To are left null; the checks below expect the exchange to fill them
                // with the node's name and the broker's name.
                nodeQueue.Add(new Message(null, null, new byte[] { 1, 2 }), MessageDirection.Outgoing);
                var politic = new PeriodicMessageExchangePolitic(TimeSpan.FromSeconds(nodeConfig.PollPeriod));
                using (var node = new MessagingNode(nodeConfig, nodeQueue, politic))
                {
                    node.Start();
                    // Polls every 100 ms for up to 90 seconds until the broker has an incoming
                    // message and no longer holds one for this node; a timeout is not asserted
                    // here but shows up as failing checks below.
                    var deadline = DateTime.Now.AddSeconds(90);
                    while (DateTime.Now < deadline && (brokerQueue.GetFirst(MessageDirection.Incoming) == null ||
                           brokerQueue.GetFirstTo(nodeConfig.Name, MessageDirection.Outgoing) != null))
                        Thread.Sleep(100);
                    // Stopping the politic ends the periodic exchange before the node is disposed
                    // by the using block.
                    politic.Stop();
                }

                var posted = brokerQueue.GetFirst(MessageDirection.Incoming);
                Assert.Equal(("TestNode", "NeuronMQ-Broker"), (posted.From, posted.To));
                Assert.Equal(new byte[] { 1, 2 }, posted.Payload);
                Assert.Null(nodeQueue.GetFirst(MessageDirection.Outgoing));
                var received = nodeQueue.GetFirst(MessageDirection.Incoming);
                Assert.Equal(("TestNode", "NeuronMQ-Broker"), (received.To, received.From));
                Assert.Equal(new byte[] { 7 }, received.Payload);
                // The message for the other node is still first in the broker's outgoing queue, so
                // a poll hands over only messages addressed to the polling node.
                Assert.Equal("OtherNode", brokerQueue.GetFirst(MessageDirection.Outgoing).To);
            }
            finally
            {
                host.Abort();
            }
        }

        [Fact]
        public void PoliticFiresOnForceAndWhileStarted()
        {
            var politic = new PeriodicMessageExchangePolitic(TimeSpan.FromMilliseconds(50));
            int count = 0;
            var fired = new ManualResetEventSlim();
            politic.PerformMessagesExchange += (o, e) => { Interlocked.Increment(ref count); fired.Set(); };

            // Force raises the event on the calling thread, which is why the count is already 1
            // while the politic still reports that it is not running.
            politic.Force();
            Assert.Equal((1, false), (count, politic.IsRunning));
            fired.Reset();
            politic.Start();
            Assert.True(politic.IsRunning);
            // With a 50 ms period, the first timed firing should arrive well within the 30-second
            // wait.
            Assert.True(fired.Wait(TimeSpan.FromSeconds(30)));
            politic.Stop();
            // After Stop the test waits 200 ms for a tick already in flight and samples the count.
            // It then waits 300 ms more, six periods, and expects no further firing.
            Thread.Sleep(200);
            var stopped = Volatile.Read(ref count);
            Thread.Sleep(300);
            Assert.Equal((stopped, false), (Volatile.Read(ref count), politic.IsRunning));

            // A throwing handler is added last; the test fails if Force lets that exception out.
            politic.PerformMessagesExchange += (o, e) => throw new InvalidOperationException();
            politic.Force();
        }
    }
}

// Пример для README: брокер NeuronMQ на этой машине, с которым работают узлы DataNodeModule (002).
// Делает только часть сервера: принимает сообщения узлов, показывает их и передает остальным узлам из настройки Nodes.
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Threading;
using Pelronix.Network.NeuronMQ;
using Pelronix.Network.NeuronMQ.Broker;
using Pelronix.Network.NeuronMQ.ConfigurationSections;

namespace Pelronix.Examples.NeuronMQBroker
{
    class Program
    {
        static void Main(string[] args)
        {
            var section = (BrokerConfigurationSection)ConfigurationManager.GetSection("BrokersConfigSection");
            // The first configured broker is used; an empty Brokers collection throws.
            var configuration = section.Brokers.Cast<BrokerConfiguration>().First();
            // Node names are not trimmed, so "A, B" yields " B" with a leading space.
            var nodes = ConfigurationManager.AppSettings["Nodes"].Split(',');

            var queue = new MessageQueue(false);
            queue.MessageAdded += (o, e) =>
            {
                // The handler also fires for the outgoing messages it adds itself; this check
                // ignores them.
                if (e.Direction != MessageDirection.Incoming)
                    return;

                // The lock makes reading and removing the first incoming message one step with
                // respect to other runs of this handler.
                lock (queue)
                {
                    var message = queue.GetFirst(MessageDirection.Incoming);
                    queue.RemoveFirst(MessageDirection.Incoming);
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {message.From} -> {message.To}: {Encoding.UTF8.GetString(message.Payload ?? new byte[0])}");

                    // Example: Nodes "A,B,C" and a message from B give outgoing copies for A and C
                    // only.
                    foreach (var node in nodes.Where(n => n != message.From))
                    {
                        queue.Add(new Message(node, message.From, message.Payload), MessageDirection.Outgoing);
                    }
                }
            };

            var host = new BrokerHost(new BrokerService(configuration, queue));
            host.Open();
            Console.WriteLine($"Брокер {configuration.Name} слушает порт {configuration.Port}, узлы: {string.Join(", ", nodes)}. Ctrl+C - выход.");
            // Keeps the process alive while the host serves; Ctrl+C ends it.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

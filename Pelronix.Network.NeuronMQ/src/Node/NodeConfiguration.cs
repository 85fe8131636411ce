/*
 * Holds a node's settings from configuration: its Name, which is sent to the broker as the node's
 * identity; the broker address as host:port in ServiceIp; open and send timeouts in seconds; and
 * PollPeriod in seconds, used by MessagingNode's default periodic policy.
 */
using System.Configuration;

namespace Pelronix.Network.NeuronMQ.Node
{
    public class NodeConfiguration : ConfigurationElement
    {
        public NodeConfiguration()
        {
        }

        [ConfigurationProperty("Name", IsRequired = true, DefaultValue = "NeuronMQ-Node1")]
        public string Name
        {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        [ConfigurationProperty("ServiceIp", IsRequired = true, DefaultValue = "localhost:27040")]
        public string ServiceIp
        {
            get { return (string)this["ServiceIp"]; }
            set { this["ServiceIp"] = value; }
        }

        [ConfigurationProperty("SendTimeout", IsRequired = true, DefaultValue = 10)]
        public int SendTimeout
        {
            get { return (int)this["SendTimeout"]; }
            set { this["SendTimeout"] = value; }
        }

        [ConfigurationProperty("OpenTimeout", IsRequired = true, DefaultValue = 10)]
        public int OpenTimeout
        {
            get { return (int)this["OpenTimeout"]; }
            set { this["OpenTimeout"] = value; }
        }

        [ConfigurationProperty("PollPeriod", IsRequired = false, DefaultValue = 30)]
        public int PollPeriod
        {
            get { return (int)this["PollPeriod"]; }
            set { this["PollPeriod"] = value; }
        }

        public string GetEndpointAddress()
        {
            return "net.tcp://" + ServiceIp + "/" +
                typeof(IMessageBrokerServiceContract).Name;
        }

        /// <summary>
        /// Checked by both MessagingNode constructors. ServiceIp is not parsed here, so a malformed
        /// value shows up only when creating the proxy or opening it fails.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(ServiceIp);
    }
}

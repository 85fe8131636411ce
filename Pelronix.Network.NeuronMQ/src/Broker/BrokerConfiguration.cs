/*
 * Holds one broker's settings read from an application configuration element: its Name, which is
 * also its key in the broker collection, and the TCP Port the host listens on, defaulting to
 * 27040.
 */
using System.Configuration;

namespace Pelronix.Network.NeuronMQ.Broker
{
    public class BrokerConfiguration : ConfigurationElement
    {
        public BrokerConfiguration()
        {}

        [ConfigurationProperty("Name", IsRequired = true, DefaultValue = "NeuronMQ-Broker")]
        public string Name
        {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        [ConfigurationProperty("Port", IsRequired = true, DefaultValue = 27040)]
        public int Port
        {
            get { return (int)this["Port"]; }
            set { this["Port"] = value; }
        }

    }
}

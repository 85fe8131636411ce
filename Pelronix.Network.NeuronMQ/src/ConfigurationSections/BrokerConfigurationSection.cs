/*
 * Defines the configuration section whose "Brokers" element holds the list of broker settings. The
 * property reads the collection that the configuration system loaded for that name.
 */
using System.Configuration;
using Pelronix.Network.NeuronMQ.Broker;

namespace Pelronix.Network.NeuronMQ.ConfigurationSections
{

    public class BrokerConfigurationSection : ConfigurationSection
    {
        public BrokerConfigurationSection()
        {}

        [ConfigurationProperty("Brokers")]
        public BrokerConfigurationCollection Brokers
        {
            get { return this["Brokers"] as BrokerConfigurationCollection; }
        }
    }
}

/*
 * Lets a configuration file list several broker elements under "Broker" tags. Each one is built as
 * a BrokerConfiguration and keyed by its Name.
 */
using System.Configuration;

namespace Pelronix.Network.NeuronMQ.ConfigurationSections
{
    [ConfigurationCollection(typeof(Broker.BrokerConfiguration),
                    AddItemName = "Broker")]
    public class BrokerConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new Broker.BrokerConfiguration();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The collection creates only BrokerConfiguration elements, so the cast yields the
            // element whose Name becomes its key.
            return (element as Broker.BrokerConfiguration).Name;
        }
    }
}

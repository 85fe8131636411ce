/*
 * Lets a configuration file list several node elements under "Node" tags. Each one is built as a
 * NodeConfiguration and keyed by its Name.
 */
using System.Configuration;

namespace Pelronix.Network.NeuronMQ.ConfigurationSections
{
    [ConfigurationCollection(typeof(Node.NodeConfiguration),
                    AddItemName = "Node")]
    public class NodeConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new Node.NodeConfiguration();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The collection creates only NodeConfiguration elements, so the cast yields the
            // element whose Name is the key.
            return (element as Node.NodeConfiguration).Name;
        }
    }
}

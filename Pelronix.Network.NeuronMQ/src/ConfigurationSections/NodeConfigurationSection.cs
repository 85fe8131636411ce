/*
 * Defines the configuration section whose "Nodes" element holds the list of node settings loaded
 * by the configuration system.
 */
using System.Configuration;

namespace Pelronix.Network.NeuronMQ.ConfigurationSections
{

    public class NodeConfigurationSection : ConfigurationSection
    {
        public NodeConfigurationSection()
        {}

        [ConfigurationProperty("Nodes")]
        public NodeConfigurationCollection Nodes
        {
            get { return this["Nodes"] as NodeConfigurationCollection; }
        }
    }
}

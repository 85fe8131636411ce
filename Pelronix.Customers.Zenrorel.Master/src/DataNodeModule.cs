/*
 * Prism module that hooks the data node up to the repositories when the app settings file has a
 * NodesConfigSection. RegisterTypes runs first and registers a MessagingNode backed by a SQLite
 * queue, plus a DataNode.DataSource singleton. If the section is missing, it clears _isNodeActive,
 * and OnInitialized then does nothing. Otherwise OnInitialized registers the users, testees and
 * results repositories with the data source and opens it.
 */
using Prism.Ioc;
using Prism.Modularity;
using System.Configuration;
using System.Linq;
using Pelronix.Data.Repositories;
using Pelronix.Network.NeuronMQ.ConfigurationSections;
using Pelronix.Network.NeuronMQ.Node;
using Pelronix.Wpf;

namespace Pelronix.Customers.Zenrorel.Master
{
    public class DataNodeModule : IModule
    {
        private AppManager _appManager;
        /// <summary>
        /// Starts as true and is cleared only by RegisterTypes, which Prism calls before
        /// OnInitialized.
        /// </summary>
        private bool _isNodeActive = true;
        public DataNodeModule(AppManager appManager)
        {
            _appManager = appManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            if (!_isNodeActive)
                return;

            var repositories = containerProvider.Resolve<UpdkRepositories>();

            var dataSource = containerProvider.Resolve<DataNode.DataSource>();
            dataSource.RegisterRepository(repositories.Users);
            dataSource.RegisterRepository(repositories.Testees);
            dataSource.RegisterRepository(repositories.Results);
            // The data source is opened only after all three repositories are registered.
            dataSource.Open();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var oConfig = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = _appManager.AppSettingsFile }, ConfigurationUserLevel.None);
            NodeConfigurationSection section = oConfig.GetSection("NodesConfigSection") as NodeConfigurationSection;

            if (section is null)
            {
                _isNodeActive = false;
                return;
            }

            // Only the first configured node is used, and First() throws if the section lists no
            // nodes.
            NodeConfiguration config = section.Nodes.Cast<NodeConfiguration>().First();

            // The queue file is the root folder plus the node name, so root "D:\Updk" and name
            // "node1" give "D:\Updk\node1.db".
            var dataQueue = new DataNode.SqliteServerQueue(_appManager.Folders.Root + @"\" + config.Name + ".db", true);
            containerRegistry.RegisterInstance<MessagingNode>(new MessagingNode(config, dataQueue));
            containerRegistry.RegisterSingleton<DataNode.DataSource>();
        }
    }
}

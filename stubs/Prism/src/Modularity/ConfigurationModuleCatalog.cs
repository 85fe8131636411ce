// Stands in for Prism's Prism.Modularity.ConfigurationModuleCatalog and its configuration section
// (Prism is not served here). The application's config holds, in this order:
//   <section name="modules" type="Prism.Modularity.ModulesConfigurationSection, Prism" />
//   <modules><module moduleName="..." moduleType="Namespace.Type, Assembly" assemblyFile="Assembly.dll" /></modules>
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Prism.Modularity
{
    /// <summary>
    /// Catalog read from the <c>modules</c> section of the application's config, in the order written there.
    /// </summary>
    public class ConfigurationModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public void Initialize()
        {
            _modules.Clear();

            if (ConfigurationManager.GetSection("modules") is ModulesConfigurationSection section)
                _modules.AddRange(section.Modules.Cast<ModuleConfigurationElement>()
                    .Select(m => new ModuleInfo(m.ModuleName, m.ModuleType, m.AssemblyFile)));
        }
    }

    /// <summary>
    /// The <c>modules</c> section.
    /// </summary>
    public class ModulesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ModuleConfigurationElementCollection Modules => (ModuleConfigurationElementCollection)base[""];
    }

    /// <summary>
    /// The <c>module</c> elements of the section.
    /// </summary>
    public class ModuleConfigurationElementCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMap;

        protected override string ElementName => "module";

        protected override ConfigurationElement CreateNewElement() => new ModuleConfigurationElement();

        protected override object GetElementKey(ConfigurationElement element) => ((ModuleConfigurationElement)element).ModuleName;
    }

    /// <summary>
    /// One <c>module</c> element.
    /// </summary>
    public class ModuleConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("moduleName", IsRequired = true, IsKey = true)]
        public string ModuleName => (string)base["moduleName"];

        [ConfigurationProperty("moduleType", IsRequired = true)]
        public string ModuleType => (string)base["moduleType"];

        [ConfigurationProperty("assemblyFile")]
        public string AssemblyFile => (string)base["assemblyFile"];
    }
}

// Stands in for Prism's Prism.Modularity.IModuleCatalog and ModuleInfo (Prism is not served here).
using System.Collections.Generic;

namespace Prism.Modularity
{
    /// <summary>
    /// The modules to load, in the order they are run.
    /// </summary>
    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        /// <summary>Fills <see cref="Modules"/>.</summary>
        void Initialize();
    }

    /// <summary>
    /// One module of the catalog.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, string moduleType, string assemblyFile)
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
            AssemblyFile = assemblyFile;
        }

        public string ModuleName { get; }

        /// <summary>Assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; }

        /// <summary>File of the assembly that holds the type, relative to the application's folder; may be empty.</summary>
        public string AssemblyFile { get; }
    }
}

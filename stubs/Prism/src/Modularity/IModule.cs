// Stands in for Prism's Prism.Modularity.IModule (Prism is not served here).
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>
    /// A module: built by the container, then RegisterTypes, then OnInitialized, one module after another.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}

// Stands in for Prism's Prism.Ioc.IContainerProvider (Prism is not served here): only the members this program calls.
namespace Prism.Ioc
{
    /// <summary>
    /// Resolving side of the container.
    /// </summary>
    public interface IContainerProvider
    {
        /// <summary>Builds or returns <typeparamref name="T"/>; unregistered concrete types are built with their dependencies.</summary>
        T Resolve<T>();

        bool IsRegistered<T>();
    }
}

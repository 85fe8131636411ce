// Stands in for Prism's Prism.Ioc.IContainerRegistry (Prism is not served here): only the members this program calls.
namespace Prism.Ioc
{
    /// <summary>
    /// Registration side of the container; every method returns the registry so calls can be chained.
    /// </summary>
    public interface IContainerRegistry
    {
        /// <summary>A new instance on each resolve.</summary>
        IContainerRegistry Register<T>();

        /// <summary>One shared instance, built on first resolve.</summary>
        IContainerRegistry RegisterSingleton<T>();

        /// <summary>One shared instance of <typeparamref name="TTo"/> handed out for <typeparamref name="TFrom"/>.</summary>
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>The given instance handed out for <typeparamref name="T"/>.</summary>
        IContainerRegistry RegisterInstance<T>(T instance);
    }
}

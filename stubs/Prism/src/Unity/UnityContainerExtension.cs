// Stands in for Prism's Prism.Unity.UnityContainerExtension (Prism is not served here): the Prism container
// interfaces handed on to the Unity container.
using System;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    /// <summary>
    /// Both sides of the container over one Unity container.
    /// </summary>
    public class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        public UnityContainerExtension()
            : this(new UnityContainer())
        {
        }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry Register<T>()
        {
            Instance.RegisterType<T>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<T>()
        {
            Instance.RegisterSingleton<T>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterSingleton<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            Instance.RegisterInstance<T>(instance);
            return this;
        }

        public T Resolve<T>() => Instance.Resolve<T>();

        public object Resolve(Type type) => Instance.Resolve(type);

        public bool IsRegistered<T>() => Instance.IsRegistered(typeof(T));
    }
}

// Stands in for Prism's Prism.Unity.PrismApplication (Prism is not served here): the start-up sequence this
// program relies on, with its container on Unity.
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]

namespace Prism.Unity
{
    /// <summary>
    /// Application that on start-up builds the container, the module catalog, the shell and the modules,
    /// then shows the shell.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        private UnityContainerExtension _container;

        /// <summary>
        /// The container; it can already resolve while <see cref="RegisterTypes"/> runs.
        /// </summary>
        public IContainerProvider Container => _container;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _container = new UnityContainerExtension();
            _container.RegisterInstance<IContainerProvider>(_container)
                .RegisterInstance<IContainerRegistry>(_container)
                .RegisterSingleton<IEventAggregator, EventAggregator>();

            var moduleCatalog = CreateModuleCatalog();
            _container.RegisterInstance<IModuleCatalog>(moduleCatalog);

            RegisterTypes(_container);

            var shell = CreateShell();
            if (shell != null)
                MainWindow = shell;

            InitializeModules(moduleCatalog);

            shell?.Show();
        }

        protected abstract IModuleCatalog CreateModuleCatalog();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        /// <summary>
        /// Builds each module of the catalog through the container and runs its RegisterTypes and then its
        /// OnInitialized, one module after another in catalog order.
        /// </summary>
        private void InitializeModules(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.Initialize();

            foreach (var info in moduleCatalog.Modules)
            {
                var module = (IModule)_container.Resolve(GetModuleType(info));
                module.RegisterTypes(_container);
                module.OnInitialized(_container);
            }
        }

        private static Type GetModuleType(ModuleInfo info)
        {
            var type = Type.GetType(info.ModuleType, false);
            if (type == null && !string.IsNullOrEmpty(info.AssemblyFile))
            {
                var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, info.AssemblyFile));
                type = assembly.GetType(info.ModuleType.Split(',')[0].Trim(), false);
            }
            return type ?? throw new TypeLoadException($"Module '{info.ModuleName}': type '{info.ModuleType}' not found");
        }
    }
}

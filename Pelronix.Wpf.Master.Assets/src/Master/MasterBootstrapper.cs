/*
 * Starts the psychologist's workplace in a fixed order. It reads the settings file, merges the
 * string resources, hands the Prism container provider to the command, view-model and
 * event-listener locators, and registers shared instances and singletons. Then it builds the data
 * layer, backs up the database files and sets up the testing tree. Subclasses supply the data
 * layer and the tree through virtual hooks, which do nothing by default. The shell window is
 * created last, with its ShellViewModel resolved from the container, so everything that view model
 * needs must be registered by then. A failed backup is logged and does not stop startup.
 */
using System;
using System.IO;
using System.Windows;
using Prism.Ioc;
using Pelronix.Data;
using Pelronix.Data.Repositories;
using Pelronix.Network.Local.Master;
using Pelronix.Rutoken.Common;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Interactions;
using Pelronix.Wpf.Master.Assets.Interactions.Views;
using Pelronix.Wpf.Master.Assets.Shell;

namespace Pelronix.Wpf.Master
{
    /// <summary>
    /// Запуск рабочего места психолога: настройки, службы, слой данных, дерево тестирования
    /// и главное окно. Заказчик задает слой данных, дерево и свои строки.
    /// </summary>
    public abstract class MasterBootstrapper
    {
        /// <summary>
        /// Used only inside Run: it is handed to the locators and resolves the shell view model.
        /// </summary>
        private IContainerProvider _containerProvider;

        protected MasterBootstrapper(AppManager appManager, IContainerRegistry containerRegistry, IContainerProvider containerProvider)
        {
            AppManager = appManager;
            ContainerRegistry = containerRegistry;
            _containerProvider = containerProvider;
        }

        /// <summary> Главное окно. </summary>
        public Window ShellWindow { get; private set; }

        protected AppManager AppManager { get; }

        protected MasterConfiguration Configuration { get; private set; }

        protected IContainerRegistry ContainerRegistry { get; }

        public void Run()
        {
            AppLog.Current.Info("MasterBootstrapper.Run()");

            // Created before registration, because this same object is registered as an instance
            // below.
            Configuration = new MasterConfiguration(AppManager.AppSettingsFile);
            LoadStrings();

            // The locators get the provider before the shell view model is resolved at the end of
            // Run, so anything built during that resolve can reach the container.
            CommandManager.Current.Container = _containerProvider;
            ViewModelLocator.Current.Container = _containerProvider;
            EventListenersLocator.Current.Container = _containerProvider;

            // The first three entries register objects that already exist. Each RegisterSingleton
            // type gets one instance per container, created on its first resolve.
            ContainerRegistry
                .RegisterInstance(AppManager)
                .RegisterInstance(Configuration)
                .RegisterInstance(InteractionService.Current)
                .RegisterSingleton<IAuthorizationManager, AuthorizationManager>()
                .RegisterSingleton<ITestsParametersFactory, TestsParametersFactory>()
                .RegisterSingleton<RutokenMonitor>()
                // Создается при первом обращении (модуль LocalNetwork, поток UI): события рабочих мест приходят в поток UI.
                .RegisterSingleton<UpdkService>()
                .RegisterSingleton<ShellViewModel>()
                .RegisterSingleton<NavigationController>();

            InteractionService.Current.Register<ChangeSettingsInteraction, ChangeSettingsView>();

            // The hooks run after the common registrations, so they can depend on them. The backup
            // runs after CreateDataLayer.
            CreateDataLayer();
            createBackup();
            CreateTestingTreeFactory();

            // Resolving here builds ShellViewModel and its dependencies, so the hooks above must
            // already have registered whatever those dependencies need.
            ShellWindow = new ShellWindow { DataContext = _containerProvider.Resolve<ShellViewModel>() };

            AppLog.Current.Info("MasterBootstrapper.Run() -> Complete");
        }

        /// <summary>
        /// Открывает БД и регистрирует хранилища.
        /// </summary>
        protected virtual void CreateDataLayer()
        {
        }

        /// <summary>
        /// Регистрирует ITestingTreeFactory.
        /// </summary>
        protected virtual void CreateTestingTreeFactory()
        {
        }

        /// <summary>
        /// Загружает строки программы.
        /// </summary>
        protected virtual void LoadStrings()
        {
            // A relative pack URI into the Pelronix.Wpf.Master.Assets assembly. An override that
            // does not call the base method leaves these strings out.
            var resourceDictionaryUri = new Uri("/Pelronix.Wpf.Master.Assets;component/Resources/Strings.xaml", UriKind.Relative);
            AppStrings.AddMergedDictionary(new ResourceDictionary { Source = resourceDictionaryUri });
        }

        /// <summary>
        /// Копирует файлы БД из папки данных в папку Backup (хранятся последние копии).
        /// </summary>
        private void createBackup()
        {
            try
            {
                // The Backup folder sits inside the data root. CreateDirectory does nothing if the
                // folder already exists.
                string backupFolder = AppManager.Folders.Root + @"\Backup";
                Directory.CreateDirectory(backupFolder);
                Backup.Create(AppManager.Folders.Root, backupFolder);
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is swallowed, so Run goes on without a
                // backup.
                AppLog.Current.Error("MasterBootstrapper: не удалось создать резервную копию БД");
                AppLog.Current.Error(ex.Message);
            }
        }
    }
}

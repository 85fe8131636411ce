/*
 * Starts the WPF application through Prism, and every startup step depends on AppManager.CanBoot.
 * Main shows a splash screen and runs the app, and OnStartup creates the AppManager before it lets
 * Prism continue. Prism calls RegisterTypes, which creates and runs the bootstrapper, before
 * CreateShell, which reads that bootstrapper's shell window. CreateShell therefore depends on
 * _bootstrapper having been set in RegisterTypes.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using System;
using System.Windows;
using Pelronix.Wpf;
using Pelronix.Wpf.Master;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Customers.Zenrorel.Master
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>

    public partial class App : PrismApplication
    {
        private ZenrorelBootstrapper _bootstrapper;
        private AppManager _appManager;

        protected override void OnStartup(StartupEventArgs e)
        {
            // The AppManager has to exist before base.OnStartup, because the Prism overrides below
            // read _appManager.CanBoot.
            _appManager = new AppManager(this, "Updk 7.0 - Master.Zenrorel");
            if (_appManager.CanBoot)
            {
                base.OnStartup(e);
            }
            else
                _appManager.Shutdown();
        }

        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
        }

        protected override Window CreateShell()
        {
            // When booting is not allowed, no shell window is created.
            if (_appManager.CanBoot)
            {
                _bootstrapper.ShellWindow.Title = "УПДК 7.7";
                // The settings page is the first page shown in the shell.
                Container.Resolve<NavigationController>().NavigateToPage(NavigationTargetPage.SettingsPage);
                return _bootstrapper.ShellWindow;
            }
            else
                return null;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            if (_appManager.CanBoot)
            {
                _bootstrapper = new ZenrorelBootstrapper(_appManager, containerRegistry, Container);
                _bootstrapper.Run();
            }
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new ConfigurationModuleCatalog();
        }

        [STAThread]
        public static void Main()
        {
            var splashScreen = new SplashScreen("splashscreen.png");
            // Passing true closes the splash screen automatically once the application has loaded.
            splashScreen.Show(true);

            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

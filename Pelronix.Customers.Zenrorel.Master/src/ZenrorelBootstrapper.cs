/*
 * Adapts the shared master bootstrapper to this customer, and MasterBootstrapper calls the three
 * overrides. CreateDataLayer opens the customer database under the root folder and registers its
 * data store, the photo repository and the repository singletons in the container.
 * CreateTestingTreeFactory registers the customer testing tree factory. LoadStrings adds the
 * customer string resources on top of the base ones.
 */
using Prism.Ioc;
using System;
using System.Windows;
using Pelronix.Customers.Zenrorel.Master.Resources;
using Pelronix.Customers.Zenrorel.Master.Routes;
using Pelronix.Data;
using Pelronix.Data.Repositories;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Data.SqliteMapper;
using Pelronix.Routes;
using Pelronix.Wpf;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Customers.Zenrorel.Master
{
    /// <summary>
    /// This class starts Updk model instance and makes all necessary
    /// initializations needed to start the appliaction.
    /// </summary>
    public class ZenrorelBootstrapper : MasterBootstrapper
    {
        public ZenrorelBootstrapper(AppManager appManager, IContainerRegistry containerRegistry, IContainerProvider containerProvider)
            : base(appManager, containerRegistry, containerProvider)
        {

        }

        protected override void CreateDataLayer()
        {
            try
            {
                // The database path is the root folder joined with Configuration.DataConnection,
                // so root "D:\Updk" and "data.db" give "D:\Updk\data.db".
                var database = new ZenrorelDatabase(AppManager.Folders.Root + @"\" + Configuration.DataConnection);
                database.Open();

                ContainerRegistry.RegisterInstance<SqliteDatabase>(database.Data);
                ContainerRegistry.RegisterSingleton<ITesteesRepository, ZenrorelTesteesRepository>();

                // The photo repository is given the separate Photos store directly, while the
                // other repositories are left for the container to build.
                ContainerRegistry.RegisterInstance<ITesteesPhotoRepository>(new TesteesPhotoRepository(database.Photos));

                ContainerRegistry.RegisterSingleton<IUsersRepository, UsersRepository>();
                ContainerRegistry.RegisterSingleton<ITestResultsRepository, TestResultsRepository>();
                ContainerRegistry.RegisterSingleton<IReportMessagesRepository, ReportMessagesRepository>();
                ContainerRegistry.RegisterSingleton<UpdkRepositories>();
            }
            catch (Exception ex)
            {
                // The user sees an error and the failure is logged, then the exception is rethrown
                // so that startup does not go on without a data layer.
                InteractionService.Current.ShowErrorMessage("Не удалось открыть или создать БД");
                AppLog.Current.Error("ZenrorelBootstrapper.CreateDataLayer()");
                throw ex;
            }
        }

        protected override void CreateTestingTreeFactory()
        {
            ContainerRegistry.RegisterSingleton<ITestingTreeFactory, ZenrorelTestingTreeFactory>();
        }

        protected override void LoadStrings()
        {
            // The base strings load first, and the customer dictionary is merged in after them.
            base.LoadStrings();
            // A relative "assembly;component/path" URI points to Resources/Strings.xaml inside
            // this assembly.
            var resourceDictionaryUri = new Uri("Pelronix.Customers.Zenrorel.Master;component/Resources/Strings.xaml", UriKind.Relative);
            AppStrings.AddMergedDictionary(new ResourceDictionary { Source = resourceDictionaryUri });
        }
    }
}

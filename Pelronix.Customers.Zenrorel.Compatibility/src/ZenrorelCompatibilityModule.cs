/*
 * Plugs the customer compatibility feature into the shared compatibility module through its
 * registration and initialization overrides. The registration overrides add a parameters
 * generator, report generators, the show command, a singleton viewer for the psycho tab region,
 * and a pinned-testees repository kept in its own database file. The initialization overrides then
 * resolve those registrations: the report generator goes to the reports factory, the parameters
 * generator is bound to one test type, and the testing tree gets a custom group shown only for
 * suitable testees.
 */
using Prism.Ioc;
using Pelronix.Data;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Tests;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Wpf;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Shell;
using Pelronix.Wpf.Master.Modules;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.Views;
using Pelronix.Wpf.Commands;
using Pelronix.Customers.Zenrorel.Compatibility.Commands;
using Pelronix.Customers.Zenrorel.Compatibility.ViewModels;
using Pelronix.Data.Entities.Zenrorel;
using System.Linq;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Compatibility
{
    public class ZenrorelCompatibilityModule : CompatibilityModule
    {
        /// <summary>
        /// Custom tree group with key CP that holds both tests. InitializeTestingTreeHook registers
        /// it and assigns its key to suitable testees.
        /// </summary>
        private TestingTreeGroupNode _cpGroup = new TestingTreeGroupNode("CP", "Опрос совместимости")
            .AddTest(TestType.Опрос_совместимости, true)
            .AddTest(TestType.Tk, true);

        public ZenrorelCompatibilityModule(AppManager appManager, MasterConfiguration masterConfiguration) 
            : base(appManager, masterConfiguration)
        {
        }

        protected override void RegisterParametersGenerator(IContainerRegistry containerRegistry)
        {
            // Register, not RegisterSingleton, so each resolve creates a new generator;
            // InitializeParametersFactory resolves it after this registration.
            containerRegistry.Register<ZenrorelTestParametersGenerator>();
        }

        protected override void RegisterReportGenerator(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<CompatibilityReportGenerator>();
            containerRegistry.RegisterSingleton<ICompatibilityListReportGenerator, ZenrorelCompatibilityListReportGenerator>();
        }

        protected override void InitializeReportGenerator(IContainerProvider containerProvider)
        {
            // Resolves the singleton added in RegisterReportGenerator, so it depends on that
            // registration having been made.
            var compatibilityGen = containerProvider.Resolve<CompatibilityReportGenerator>();
            var reports = containerProvider.Resolve<ReportsFactory>();

            reports.Tests.SetReportGenerator(compatibilityGen);
        }

        protected override void InitializeParametersFactory(IContainerProvider containerProvider)
        {
            var parametersFactory = containerProvider.Resolve<ITestsParametersFactory>();
            var parametersGenerator = containerProvider.Resolve<ZenrorelTestParametersGenerator>();

            // Only the compatibility survey test gets generated parameters; Tk, the other test in
            // the CP group, is not bound here.
            parametersFactory.Register(TestType.Опрос_совместимости, parametersGenerator);
        }

        protected override void InitializeTestingTreeHook(IContainerProvider containerProvider)
        {
            // The resolved tree factory has to implement ITestingTreeFactoryHook as well, since
            // the result of the as-cast is used directly.
            var treeFactoryHook = containerProvider.Resolve<ITestingTreeFactory>() as ITestingTreeFactoryHook;

            treeFactoryHook.SetCustomGroups(new TestingTreeGroupNode[] { _cpGroup });

            treeFactoryHook.NodePreview += (o, e) =>
            {
                var zenrorelTestee = e.Testee as ZenrorelTestee;

                // Nodes of unsuitable testees keep the CustomGroupKeys they arrived with. Only a
                // non-null node of a suitable testee is put into the CP group.
                if (e.Node != null && CompatibilityCondition.IsSuitable(zenrorelTestee))
                {
                    e.CustomGroupKeys = new string[] { _cpGroup.Key };
                }
            };
        }

        protected override void RegisterCommands()
        {
            base.RegisterCommands();

            CommandManager.Current.Register<ShowCompatibilityCommand>("ShowCompatibility");
        }

        protected override void RegisterRegions(IContainerRegistry containerRegistry)
        {
            // Registered as a singleton, so every resolution of ICompatibilityViewer, including
            // the one injected into the command, yields the same view model.
            containerRegistry.RegisterSingleton<ICompatibilityViewer, ZenrorelCompatibilityViewModel>();

            ViewModelLocator.Current.Register<ICompatibilityViewer, CompatibilityView>(RegionKeys.PsychoTabRegion);
        }

        protected override void RegisterDataLayer(IContainerRegistry containerRegistry, AppManager appManager, MasterConfiguration masterConfiguration)
        {
            // The compatibility database sits beside the main one: a DataConnection of main.db
            // becomes main.Compatibility.db under the root folder.
            var filename = masterConfiguration.DataConnection.Replace(".db", ".Compatibility.db");
            var connection = appManager.Folders.Root + "\\" + filename;

            var repository = new PinnedTesteesRepository(connection);

            // The repository is opened before it is registered, so every consumer receives it
            // already open.
            repository.Open();

            containerRegistry.RegisterInstance<Data.Repositories.IPinnedTesteesRepository>(repository);
        }
    }

    public class ZenrorelTestParametersGenerator : ITestParametersGenerator
    {
        private Data.Repositories.ITesteesRepository _testeesRepository;

        public ZenrorelTestParametersGenerator(Data.Repositories.ITesteesRepository testeesRepository)
        {
            _testeesRepository = testeesRepository;
        }

        /// <summary>
        /// Builds two parameters: Title names the paired profession, and Names lists testees of
        /// that profession on the same traffic. For a testee of any other profession it returns
        /// null.
        /// </summary>
        public TestParameter[] CreateTestParameters(Testee testee, TestType test)
        {
            var zenrorelTestee = testee as ZenrorelTestee;

            if (zenrorelTestee.ProfessionId != CompatibilityCondition.Machinist && 
                zenrorelTestee.ProfessionId != CompatibilityCondition.Assistant)
            {
                return null;
            }

            var targetId = CompatibilityCondition.GetTargetProfessionId(zenrorelTestee.ProfessionId);

            var title = new TestParameter()
            {
                Key = "Title",
                StringValue = targetId == CompatibilityCondition.Machinist ? "Машинисты" : "Помощники машинистов"
            };

            // Every testee from Get(false) is cast to the customer type, then filtered to the
            // paired profession with the same TrafficId as the source testee.
            var targets = _testeesRepository.Get(false)
                .Cast<ZenrorelTestee>()
                .Where(t => t.ProfessionId == targetId && t.TrafficId == zenrorelTestee.TrafficId)
                .ToArray();

            System.Func<ZenrorelTestee, string> map = (t) => $"{t.Id} - {t.FullName}";

            var names = new TestParameter()
            {
                Key = "Names",
                StringValue = targets.Aggregate(string.Empty, (acc, v) =>
                {
                    if (!string.IsNullOrEmpty(acc))
                    {
                        return acc + "; " + map(v);
                    }

                    return map(v) ?? "";
                })
            };

            return new TestParameter[] { title, names };
        }
    }
}

/*
 * Adapts the shared testees module to this customer. The editor controller is set to
 * ZenrorelTestee and gets the customer personal and custom editors. The selection view uses the
 * customer view model, and ZenrorelPvkUpdater is registered as the ITesteeDataUpdater.
 */
using Prism.Ioc;
using Pelronix.Customers.Zenrorel.Master.ViewModels;
using Pelronix.Customers.Zenrorel.Master.Views;
using Pelronix.Data;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Wpf;
using Pelronix.Wpf.Master.Modules;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Customers.Zenrorel.Master
{
    public class ZenrorelTesteesModule : TesteesModule
    {
        public ZenrorelTesteesModule() 
            : base()
        {

        }

        protected override void RegisterTesteeCustomEditor(ITesteeEditorController controller, IContainerProvider containerProvider)
        {
            var treeFactory = containerProvider.Resolve<ITestingTreeFactory>();
            controller.EntitieType = typeof(ZenrorelTestee);
            controller.RegisterEditor(new ZenrorelTesteePersonnalEditorViewModel(), new ZenrorelTesteePersonnalEditorView());
            // Only the custom editor takes the testing tree factory resolved above.
            controller.RegisterEditor(new ZenrorelTesteeCustomEditorViewModel(treeFactory), new ZenrorelTesteeCustomEditorView());
        }

        protected override void RegisterTesteeSelectionView(IContainerRegistry containerRegistry, string regionKey)
        {
            // As a singleton, one selection view model serves every resolve, and its view is bound
            // to the given region key.
            containerRegistry.RegisterSingleton<ITesteeSelection, ZenrorelTesteeSelectionViewModel>();
            ViewModelLocator.Current.Register<ITesteeSelection, ZenrorelTesteeSelectionView>(regionKey);
        }

        protected override void RegisterTesteeDataUpdater(IContainerRegistry containerRegistry)
        {
            // Registered as a singleton, so a single updater and its PvkValidator are shared
            // across saves.
            containerRegistry.RegisterSingleton<ITesteeDataUpdater, ZenrorelPvkUpdater>();
        }
    }
}

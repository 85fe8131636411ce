/*
 * Plugs the custom reporting pieces into the base reports module by overriding its registration
 * hooks: named commands, interaction-to-view pairs, a report generator and the reports-tree view
 * models. Because they are registered as singletons, every consumer shares one instance each of
 * EditReportMessagesViewModel, ReportSettingsViewModel and the custom ReportsTreeViewModel, so the
 * tree logic and the settings panel see the same settings object.
 */
using Prism.Ioc;
using Pelronix.Customers.Zenrorel.Reports.Commands;
using Pelronix.Customers.Zenrorel.Reports.Interactions;
using Pelronix.Customers.Zenrorel.Reports.Interactions.Views;
using Pelronix.Customers.Zenrorel.Reports.ReportGenerator;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Customers.Zenrorel.Reports.Views;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Wpf;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules;
using Pelronix.Wpf.Master.Modules.Reports;

namespace Pelronix.Customers.Zenrorel.Reports
{
    public class ZenrorelReportsModule : ReportsModule
    {
        protected override void RegisterCommands()
        {
            CommandManager.Current
                .Register<SelectReportMessagesCommand>("SelectReportMessages")
                .Register<EditReportMessagesCommand>("EditReportMessages");
        }

        protected override void RegisterInteractions()
        {
            InteractionService.Current
                .Register<SelectReportMessagesInteraction, SelectReportMessageView>()
                .Register<EditReportMessagesInteraction, Interactions.Views.EditReportMessagesView>();
        }

        protected override void RegisterTestGroupReportsGenerator(IContainerRegistry containerRegistry)
        {
            containerRegistry
                .RegisterSingleton<EditReportMessagesViewModel>()
                .RegisterSingleton<ITestsGroupReportGenerator, ZenrorelReportGenerator>();
        }

        protected override void RegisterReportsTree(IContainerRegistry containerRegistry)
        {
            containerRegistry
                .RegisterSingleton<ReportSettingsViewModel>()
                .RegisterSingleton<ViewModels.ReportsTreeViewModel>()
                .RegisterSingleton<IReportsTree, Pelronix.Wpf.Master.Modules.Reports.ViewModels.ReportsTreeViewModel>();

            ViewModelLocator.Current
                .Register<IReportsTree, Pelronix.Wpf.Master.Modules.Reports.Views.ReportsTreeView>()
                .Register<ReportSettingsViewModel, ReportSettingsView>()
                .Register<ViewModels.ReportsTreeViewModel, Views.ReportsTreeView>(RegionKeys.ReportsTreeRegion);
        }
    }
}

/*
 * Prism module for the reports screen. RegisterTypes registers a singleton ReportsFactory and an
 * optional test-group report generator hook. It also registers singleton view models paired with
 * views for the main reports tab and its testee-info, tree and browser regions. OnInitialized runs
 * after RegisterTypes and adds an event listener and the Reports navigation key. It passes a
 * test-group report generator to the factory only if one has been registered. Most steps are
 * protected virtual, so a subclass can replace them.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Tests.Reports.Wpf;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Reports;
using Pelronix.Wpf.Master.Modules.Reports.ViewModels;
using Pelronix.Wpf.Master.Modules.Reports.Views;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Модуль для работы с отчётами
  /// </summary>
  public class ReportsModule : IModule
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public ReportsModule()
    {
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current.Info("ReportsModule.OnInitialized()");

      registerEventListeners();
      registerNavigationKey(containerProvider);

      // The generator is optional. The base RegisterTestGroupReportsGenerator registers nothing,
      // so without an override or another registration this block is skipped and
      // SetReportGenerator is never called.
      if(containerProvider.IsRegistered<ITestsGroupReportGenerator>()) {
        AppLog.Current.Info("Register ITestsGroupReportGenerator");

        var g = containerProvider.Resolve<ITestsGroupReportGenerator>();

        // ReportsFactory is the singleton from registerReportsGenerators, so the generator is set
        // on the same factory instance that every other consumer resolves.
        containerProvider.Resolve<ReportsFactory>()
          .TestsGroups.SetReportGenerator(g);
      }

      AppLog.Current.Info("ReportsModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current.Info("ReportsModule.RegisterTypes()");

      RegisterInteractions();
      RegisterCommands();
      registerReportsGenerators(containerRegistry);
      registerRegions(containerRegistry);

      AppLog.Current.Info("ReportsModule.RegisterTypes() -> Complete");
    }
    
    /// <summary>
    /// Регистрация интеракций
    /// </summary>
    protected virtual void RegisterInteractions()
    {
    }

    /// <summary>
    /// Регистрация команд
    /// </summary>
    protected virtual void RegisterCommands()
    {
    }

    /// <summary>
    /// Регистрация отчётов о группах тестов
    /// </summary>
    private void registerReportsGenerators(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<ReportsFactory>();

      // An override of this hook is where ITestsGroupReportGenerator would be registered for the
      // IsRegistered check in OnInitialized to find.
      RegisterTestGroupReportsGenerator(containerRegistry);
    }

    /// <summary>
    /// Регистрация евентов
    /// </summary>
    private void registerEventListeners()
    {
      EventListenersLocator.Current
        .Register<Reports.EventListeners.ShowTesteeReportsListener>();
    }

    /// <summary>
    /// Регистрирует ключ для навигации
    /// </summary>
    private void registerNavigationKey(IContainerProvider containerProvider)
    {
      // The lambda resolves ReportsViewModel each time it is invoked, which returns the singleton
      // registered in registerRegions.
      ViewModelLocator.Current
        .RegisterNavigationKey("Reports", Assets.Shell.RegionKeys.PsychoTabRegion,
          () => containerProvider.Resolve<ReportsViewModel>());
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    private void registerRegions( IContainerRegistry containerRegistry )
    {
      var regionKey = Assets.Shell.RegionKeys.PsychoTabRegion;

      // ReportsViewModel is registered as a concrete singleton, not behind an interface, so the
      // navigation key and the region view both resolve it by its class.
      containerRegistry.RegisterSingleton<ReportsViewModel>()
        .RegisterSingleton<IReportsController, ReportsController>();

      ViewModelLocator.Current
        .Register<ReportsViewModel, ReportsView>(regionKey);

      // These three sub-region steps are virtual; an override replaces the base registration
      // entirely unless it calls the base method.
      RegisterTesteeInfo(containerRegistry);
      RegisterReportsTree(containerRegistry);
      RegisterReportsBrowser(containerRegistry);
    }

    /// <summary>
    /// Регистрация генератора отчёта группы тестов
    /// </summary>
    protected virtual void RegisterTestGroupReportsGenerator(IContainerRegistry containerRegistry)
    {
    }

    /// <summary>
    /// Регистрация информации о испытуемом
    /// </summary>
    protected virtual void RegisterTesteeInfo(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<IReportsTesteeInfo, ReportsTesteeInfoViewModel>();

      ViewModelLocator.Current
        .Register<IReportsTesteeInfo, ReportsTesteeInfoView>(RegionKeys.ReportsTesteeInfoRegion);
    }

    /// <summary>
    /// Регистрация дерева отчётов
    /// </summary>
    protected virtual void RegisterReportsTree(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<IReportsTree, ReportsTreeViewModel>();

      ViewModelLocator.Current
        .Register<IReportsTree, ReportsTreeView>(RegionKeys.ReportsTreeRegion);
    }

    /// <summary>
    /// Регистрация окна отображения отчётов
    /// </summary>
    protected virtual void RegisterReportsBrowser(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<IReportsBrowser, ReportsBrowserViewModel>();

      ViewModelLocator.Current
        .Register<IReportsBrowser, ReportsBrowserView>(RegionKeys.ReportsBrowserRegion);
    }

    #endregion
  }
}

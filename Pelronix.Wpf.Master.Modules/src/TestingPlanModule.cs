/*
 * Prism module for the testing plan screen. RegisterTypes registers the StartTesting command and a
 * singleton TestingPlanController. It also registers singleton view models for the plan tab, its
 * workplaces panel, and the testee-info, tree and tests-selection regions. OnInitialized adds a
 * listener and the TestingPlan navigation key. The controller's constructor takes
 * TestingPlanViewModel and subscribes to its tree and tests child view models. Because both are
 * singletons, the controller and the navigated-to view share one view model.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.TestingPlan;
using Pelronix.Wpf.Master.Modules.TestingPlan.Commands;
using Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels;
using Pelronix.Wpf.Master.Modules.TestingPlan.Views;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Модуль для работы с планом испытаний
  /// </summary>
  public class TestingPlanModule : IModule
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public TestingPlanModule()
    {
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current.Info("TestingPlanModule.OnInitialized()");

      registerEventListeners();
      registerNavigationKey(containerProvider);

      AppLog.Current.Info("TestingPlanModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current.Info("TestingPlanModule.RegisterTypes()");

      registerInteractions();
      registerCommands();
      registerReportsGenerators(containerRegistry);      
      registerRegions(containerRegistry);

      AppLog.Current.Info("TestingPlanModule.RegisterTypes() -> Complete");
    }


    /// <summary>
    /// Регистрация интеракций
    /// </summary>
    private void registerInteractions()
    {
    }

    /// <summary>
    /// Регистрация команд
    /// </summary>
    private void registerCommands()
    {
      // StartTesting is the only command this module registers; the key string is what callers use
      // to find it.
      CommandManager.Current
        .Register<StartTestingCommand>("StartTesting");
    }

    /// <summary>
    /// Регистрация генераторов отчётов
    /// </summary>
    private void registerReportsGenerators( IContainerRegistry containerRegistry )
    {
    }

    /// <summary>
    /// Регистрация евентов
    /// </summary>
    private void registerEventListeners()
    {
      EventListenersLocator.Current
        .Register<TestingPlan.EventListeners.CreateTestingPlanListener>();
    }

    /// <summary>
    /// Регистрирует ключ для навигации
    /// </summary>
    private void registerNavigationKey( IContainerProvider containerProvider )
    {
      // Each navigation resolves the TestingPlanViewModel singleton, the same object
      // TestingPlanController was constructed with.
      ViewModelLocator.Current
        .RegisterNavigationKey("TestingPlan", Assets.Shell.RegionKeys.PsychoTabRegion,
          () => containerProvider.Resolve<TestingPlanViewModel>());
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    private void registerRegions( IContainerRegistry containerRegistry )
    {
      var regionKey = Assets.Shell.RegionKeys.PsychoTabRegion;

      // These calls only register types and resolve nothing yet. Resolving ITestingPlanController
      // later also requires ITestingTreeFactory and ITestsParametersFactory from the container,
      // which this method does not register.
      containerRegistry.RegisterSingleton<TestingPlanViewModel>()
        .RegisterSingleton<ITestingPlanController, TestingPlanController>()
        .RegisterSingleton<ITestingPlanWorkplaces, TestingPlanWorkplacesViewModel>();

      // The workplaces view is registered without a region key, while the plan view goes to the
      // shared PsychoTabRegion.
      ViewModelLocator.Current
        .Register<ITestingPlanWorkplaces, TestingPlanWorkplacesView>()
        .Register<TestingPlanViewModel, TestingPlanView>(regionKey);

      // The three sub-regions take their keys from TestingPlan.RegionKeys. There, the
      // TestingPlanTestsRegion field holds the string TestingPlanTestsSelectionRegion, which
      // differs from the field name.
      RegisterTesteeInfo(containerRegistry);
      RegisterTestingPlanTree(containerRegistry);
      RegisterTestsSelection(containerRegistry);
    }

    /// <summary>
    /// Регистрация информации о испытуемом
    /// </summary>
    protected virtual void RegisterTesteeInfo(IContainerRegistry containerRegistry)
    {
      // Each sub-region hook is virtual and pairs an interface singleton with its view under one
      // region key; an override that does not call the base method skips both steps.
      containerRegistry.RegisterSingleton<ITestingPlanTesteeInfo, TestingPlanTesteeInfoViewModel>();

      ViewModelLocator.Current
        .Register<ITestingPlanTesteeInfo, TestingPlanTesteeInfoView>(RegionKeys.TestingPlanTesteeInfoRegion);
    }

    /// <summary>
    /// Регистрация дерева испытаний
    /// </summary>
    protected virtual void RegisterTestingPlanTree(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<ITestingPlanTree, TestingPlanTreeViewModel>();

      ViewModelLocator.Current
        .Register<ITestingPlanTree, TestingPlanTreeView>(RegionKeys.TestingPlanTreeRegion);
    }

    /// <summary>
    /// Регистрация панели выбора испытаний
    /// </summary>
    protected virtual void RegisterTestsSelection(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<ITestingPlanTestsSelection, TestingPlanTestsSelectionViewModel>();
      
      ViewModelLocator.Current
        .Register<ITestingPlanTestsSelection, TestingPlanTestsSelectionView>(RegionKeys.TestingPlanTestsRegion);
    }

    #endregion
  }
}

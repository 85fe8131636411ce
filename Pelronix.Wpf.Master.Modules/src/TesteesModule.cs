/*
 * Abstract Prism module for working with testees; a concrete subclass must supply the testee
 * selection view and a custom editor. RegisterTypes registers a results-save strategy, a testee
 * data updater, three interactions and nine named commands. It also registers view models and
 * views for the testees tab, editor controller, toolbar and archive selection. OnInitialized then
 * resolves the singleton editor controller and gives it the common editor, then the subclass's
 * custom editor. Finally it registers TestStartStopListener. Virtual steps let a subclass swap any
 * default registration.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees;
using Pelronix.Wpf.Master.Modules.Testees.Commands;
using Pelronix.Wpf.Master.Modules.Testees.EventListeners;
using Pelronix.Wpf.Master.Modules.Testees.Interactions;
using Pelronix.Wpf.Master.Modules.Testees.Interactions.Views;
using Pelronix.Wpf.Master.Modules.Testees.ViewModels;
using Pelronix.Wpf.Master.Modules.Testees.Views;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Класс модуля для работы с обследуемыми
  /// </summary>
  public abstract class TesteesModule : IModule
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public TesteesModule()
    {
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current.Info("TesteesModule.OnInitialized()");

      // ITesteeEditorController is registered as a singleton in registerRegions, so the editors
      // added below go to the same controller instance the rest of the module resolves.
      var controller = containerProvider.Resolve<ITesteeEditorController>();

      // The common editor is always registered before the custom one, so the controller receives
      // them in that order.
      RegisterTesteeCommonEditor(controller, containerProvider);
      RegisterTesteeCustomEditor(controller, containerProvider);

      registerEventListeners();

      AppLog.Current.Info("TesteesModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current.Info("TesteesModule.RegisterTypes()");

      // Save strategy and data updater are registered first, through virtual hooks, so a subclass
      // can replace either implementation without touching the rest of RegisterTypes.
      RegisterResultsSaveStrategy(containerRegistry);
      RegisterTesteeDataUpdater(containerRegistry);
      registerInteractions();
      registerCommands();
      registerRegions(containerRegistry);

      AppLog.Current.Info("TesteesModule.RegisterTypes() -> Complete");
    }

    /// <summary>
    /// Регистрация стандартного компонента редактирования испытуемого
    /// </summary>
    protected virtual void RegisterTesteeCommonEditor( ITesteeEditorController controller,
      IContainerProvider containerProvider )
    {
      // The common editor's view model and view are created directly with new rather than
      // resolved, so they receive nothing through constructor injection from the container.
      controller.RegisterEditor(
        new TesteeCommonEditorViewModel(), new TesteeCommonEditorView());
    }

    /// <summary>
    /// Регистрация компонента редактирования исследуемого
    /// </summary>
    protected abstract void RegisterTesteeSelectionView( IContainerRegistry containerRegistry, string regionKey );

    /// <summary>
    /// Регистрация пользовательского редактора
    /// </summary>
    protected abstract void RegisterTesteeCustomEditor( ITesteeEditorController controller,
      IContainerProvider containerProvider );

    /// <summary>
    /// Регистрация панели инструментов для работы с обследуемыми
    /// </summary>
    protected virtual void RegisterTesteesToolbar( IContainerRegistry containerRegistry, string regionKey )
    {
      // CompatibilityModule resolves ITesteesToolbar in its OnInitialized and adds a button to it,
      // so an override of this hook must still register that interface.
      containerRegistry.RegisterSingleton<ITesteesToolbar, TesteesToolbarViewModel>();

      ViewModelLocator.Current
        .Register<ITesteesToolbar, TesteesToolbarView>(regionKey);
    }

    /// <summary>
    /// Регистрация компонента выбора испытуемых из архива
    /// </summary>
    protected virtual void RegisterArchiveTesteeSelectionView( IContainerRegistry containerRegistry )
    {
      containerRegistry.RegisterSingleton<ITesteeArchiveSelection, TesteeArchiveSelectionViewModel>();

      // Registered without a region key, unlike the tab and toolbar views.
      ViewModelLocator.Current
        .Register<ITesteeArchiveSelection, TesteeArchiveSelectionView>();
    }

    /// <summary>
    /// Регистрация сохранения результатов испытаний
    /// </summary>
    protected virtual void RegisterResultsSaveStrategy( IContainerRegistry containerRegistry )
    {
      containerRegistry.RegisterSingleton<ITestResultsSaveStrategy, TestResultsSaveStrategy>();
    }

    /// <summary>
    /// Регистрация обновления данных об испытуемом
    /// </summary>
    protected virtual void RegisterTesteeDataUpdater( IContainerRegistry containerRegistry )
    {
      // By default the updater is TesteeDataUpdaterStub; a subclass overrides this method to
      // register another implementation.
      containerRegistry.RegisterSingleton<ITesteeDataUpdater, TesteeDataUpdaterStub>();
    }

    /// <summary>
    /// Регистрация интеракций
    /// </summary>
    private void registerInteractions()
    {
      InteractionService.Current
        .Register<ShowTesteesArchiveInteraction, ShowTesteesArchiveView>()
        .Register<ShowTesteeEditorInteraction, ShowTesteeEditorView>()
        .Register<FindTesteeInteraction, FindTesteeView>();
    }

    /// <summary>
    /// Регистрация команд
    /// </summary>
    private void registerCommands()
    {
      CommandManager.Current
        .Register<AddTesteeCommand>("AddTestee")
        .Register<CreateTestingPlanCommand>("CreateTestingPlan")
        .Register<EditTesteeCommand>("EditTestee")
        .Register<RemoveTesteeToArchiveCommand>("RemoveTesteeToArchive")
        .Register<ShowArchiveCommand>("ShowArchive")
        .Register<ShowReportsCommand>("ShowReports")
        .Register<RestoreTesteeFromArchiveCommand>("RestoreTesteeFromArchive")
        .Register<LoadPhotoCommand>("LoadPhoto")
        .Register<FindTesteeCommand>("FindTestee");
    }

    /// <summary>
    /// Регистрация евентов
    /// </summary>
    private void registerEventListeners()
    {
      EventListenersLocator.Current
        .Register<TestStartStopListener>();
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    private void registerRegions( IContainerRegistry containerRegistry )
    {
      var regionKey = Assets.Shell.RegionKeys.PsychoTabRegion;

      // TesteesViewModel and the editor controller are single shared instances. The editor
      // controller view is registered without a region key, while the tab view goes to
      // PsychoTabRegion.
      containerRegistry.RegisterSingleton<TesteesViewModel>()
        .RegisterSingleton<ITesteeEditorController, TesteeEditorControllerViewModel>();

      ViewModelLocator.Current
        .Register<TesteesViewModel, TesteesView>(regionKey)
        .Register<ITesteeEditorController, TesteeEditorControllerView>();

      // The abstract selection-view hook receives the selection region key and the toolbar hook
      // the toolbar region key; the archive selection takes none.
      RegisterTesteeSelectionView(containerRegistry, RegionKeys.TesteeSelectionRegion);
      RegisterTesteesToolbar(containerRegistry, RegionKeys.TesteesToolbarRegion);
      RegisterArchiveTesteeSelectionView(containerRegistry);
    }

    #endregion
  }
}

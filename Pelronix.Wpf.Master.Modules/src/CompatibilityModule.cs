/*
 * Prism module for compatibility views that mixes fixed registrations with protected virtual hooks
 * a subclass can override. The container supplies AppManager and MasterConfiguration to the
 * constructor, and they are kept only to be handed to RegisterDataLayer. RegisterTypes runs the
 * data-layer, report, command, region and parameter steps. OnInitialized, which Prism calls after
 * RegisterTypes, adds a navigation key and a toolbar button, then calls three initialization
 * hooks. The base data, report, parameter and testing-tree hooks do nothing, so those features
 * appear only when a subclass overrides them.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Data;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Shell;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.Commands;
using Pelronix.Wpf.Master.Modules.Compatibility.ViewModels;
using Pelronix.Wpf.Master.Modules.Compatibility.Views;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Модуль для работы с совмесимостью
  /// </summary>
  public class CompatibilityModule : IModule
  {
    #region Поля

    /// <summary>
    /// Приложение
    /// </summary>
    private AppManager _appManager = null;

    /// <summary>
    /// Конфигурация приложения
    /// </summary>
    private MasterConfiguration _masterConfiguration = null;

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public CompatibilityModule( AppManager appManager, MasterConfiguration masterConfiguration )
    {
      _appManager = appManager;
      _masterConfiguration = masterConfiguration;
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current
        .Info("CompatibilityModule.OnInitialized()");

      registerEventListeners();
      // The toolbar step resolves ITesteesToolbar from the built container, so it cannot run
      // inside RegisterTypes. That interface is registered by
      // TesteesModule.RegisterTesteesToolbar, so that module's types must already be registered
      // when this runs.
      registerNavigationKey(containerProvider);
      registerToolbarButton(containerProvider);

      InitializeParametersFactory(containerProvider);
      InitializeTestingTreeHook(containerProvider);
      InitializeReportGenerator(containerProvider);

      AppLog.Current
        .Info("CompatibilityModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current
        .Info("CompatibilityModule.RegisterTypes()");

      // The data layer is registered first and is the only step given the constructor values, so
      // an override can register sources built from the application configuration before the
      // remaining steps run.
      RegisterDataLayer(containerRegistry, _appManager, _masterConfiguration);
      RegisterReportGenerator(containerRegistry);
      RegisterCommands();
      RegisterRegions(containerRegistry);
      RegisterParametersGenerator(containerRegistry);
      
      AppLog.Current
        .Info("CompatibilityModule.RegisterTypes() -> Complete");
    }


    /// <summary>
    /// Регистрация евентов
    /// </summary>
    private void registerEventListeners()
    {
    }

    /// <summary>
    /// Регистрирует ключ для навигации
    /// </summary>
    private void registerNavigationKey( IContainerProvider containerProvider )
    {
      ViewModelLocator.Current
        .RegisterNavigationKey("Compatibility", Assets.Shell.RegionKeys.PsychoTabRegion, () => {
          // The factory is stored and invoked by ViewModelLocator rather than here; each call
          // returns the singleton CompatibilityViewModel registered in RegisterRegions, so an
          // override of RegisterRegions that drops that registration leaves this resolve with
          // nothing to return.
          return containerProvider.Resolve<ICompatibilityViewer>();
        });
    }

    /// <summary>
    /// Регистрирует кнопку переключения на совместимость
    /// </summary>
    private void registerToolbarButton( IContainerProvider containerProvider )
    {
      var toolbar = containerProvider.Resolve<ITesteesToolbar>();
      
      // ITesteesToolbar is registered as a singleton, so the button is added to the same toolbar
      // instance that every consumer of that interface resolves.
      toolbar.AddElement(new NavigationToolbarButton());
    }

    /// <summary>
    /// Регистрация команд
    /// </summary>
    protected virtual void RegisterCommands()
    {
      // The last key keeps the Command suffix while the other three do not; callers must use each
      // string exactly as written here.
      CommandManager.Current
        .Register<ShowCompatibilityCommand>("ShowCompatibility")
        .Register<LinkEmployeesCommand>("LinkEmployees")
        .Register<UnlinkEmployeesCommand>("UnlinkEmployees")
        .Register<SaveCompatibilityReportCommand>("SaveCompatibilityReportCommand");
    }

    /// <summary>
    /// Регистрирует генератор параметров
    /// </summary>
    protected virtual void RegisterParametersGenerator( IContainerRegistry containerRegistry )
    {

    }

    /// <summary>
    /// Регистрация генератора отчётов
    /// </summary>
    protected virtual void RegisterReportGenerator( IContainerRegistry containerRegistry )
    {

    }

    /// <summary>
    /// Регистрация на источники данных
    /// </summary>
    protected virtual void RegisterDataLayer( IContainerRegistry containerRegistry,
      AppManager appManager, MasterConfiguration masterConfiguration )
    {

    }

    /// <summary>
    /// Инициализация фабрики параметров
    /// </summary>
    protected virtual void InitializeParametersFactory( IContainerProvider containerProvider )
    {

    }

    /// <summary>
    /// Инициализация хука в дерево
    /// </summary>
    protected virtual void InitializeTestingTreeHook( IContainerProvider containerProvider )
    {

    }

    /// <summary>
    /// Инициализация генератора отчётов
    /// </summary>
    protected virtual void InitializeReportGenerator( IContainerProvider containerProvider )
    {
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    protected virtual void RegisterRegions(IContainerRegistry containerRegistry)
    {
      var regionKey = Assets.Shell.RegionKeys.PsychoTabRegion;

      // A single CompatibilityViewModel backs ICompatibilityViewer, so the view paired with it in
      // PsychoTabRegion and the navigation factory work on the same instance.
      containerRegistry.RegisterSingleton<ICompatibilityViewer, CompatibilityViewModel>();

      ViewModelLocator.Current
        .Register<ICompatibilityViewer, CompatibilityView>(regionKey);
    }

    #endregion
  }
}

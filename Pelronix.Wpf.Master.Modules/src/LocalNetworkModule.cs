/*
 * Prism module for local-network work. RegisterTypes binds a singleton WorkplacesViewModel to
 * IWorkplacesController and pairs it with its view under the shared PsychoTabRegion key.
 * OnInitialized registers three event listener types with the global EventListenersLocator. The
 * interaction and command steps register nothing.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.LocalNetwork;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Модуль для работы с локальной сетью
  /// </summary>
  public class LocalNetworkModule : IModule
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public LocalNetworkModule()
    {
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current.Info("LocalNetworkModule.OnInitialized()");

      // Listeners are registered in OnInitialized, after this module's types are already in the
      // container.
      registerEventListeners();

      AppLog.Current.Info("LocalNetworkModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current.Info("LocalNetworkModule.RegisterTypes()");

      registerInteractions();
      registerCommands();
      registerRegions(containerRegistry);

      AppLog.Current.Info("LocalNetworkModule.RegisterTypes() -> Complete");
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
    }

    /// <summary>
    /// Регистрация евентов
    /// </summary>
    public void registerEventListeners()
    {
      // Each Register call returns the locator, so the three listener types are added in one
      // chain.
      EventListenersLocator.Current
        .Register<LocalNetwork.EventListeners.StartTestingListener>()
        .Register<LocalNetwork.EventListeners.ShutdownRequestListener>()
        .Register<LocalNetwork.EventListeners.WorkplacesDiscoveryListener>();        
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    private void registerRegions( IContainerRegistry containerRegistry )
    {
      var regionKey = Assets.Shell.RegionKeys.PsychoTabRegion;

      // One WorkplacesViewModel instance serves every resolve of IWorkplacesController; the view
      // registered next is paired with that same interface.
      containerRegistry.RegisterSingleton<IWorkplacesController,
        LocalNetwork.ViewModels.WorkplacesViewModel>();

      ViewModelLocator.Current
        .Register<IWorkplacesController, LocalNetwork.Views.WorkplacesView>(regionKey);
    }

    #endregion
  }
}

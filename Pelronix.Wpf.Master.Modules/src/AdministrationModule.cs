/*
 * Prism module that sets up user administration. RegisterTypes registers the change-profile
 * interaction and four named commands. It then adds a singleton user-selection view model, paired
 * with its view under the administrator tab region key. OnInitialized only writes log lines.
 * Registration goes partly through the Prism container and partly through the application's own
 * InteractionService, CommandManager and ViewModelLocator singletons.
 */
using Prism.Ioc;
using Prism.Modularity;

using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets.Shell;
using Pelronix.Wpf.Master.Modules.Administration;
using Pelronix.Wpf.Master.Modules.Administration.Commands;
using Pelronix.Wpf.Master.Modules.Administration.Interaction;
using Pelronix.Wpf.Master.Modules.Administration.Interaction.Views;
using Pelronix.Wpf.Master.Modules.Administration.ViewModels;
using Pelronix.Wpf.Master.Modules.Administration.Views;

namespace Pelronix.Wpf.Master.Modules
{
  /// <summary>
  /// Модуль администрирования пользователей
  /// </summary>
  public class AdministrationModule : IModule
  {
    #region Конструкторы
    
    /// <summary>
    /// Конструктор
    /// </summary>
    public AdministrationModule()
    {
    }

    #endregion


    #region Методы

    /// <summary>
    /// Событие срабатывает после инициализации всех модуль
    /// </summary>
    public void OnInitialized( IContainerProvider containerProvider )
    {
      AppLog.Current.Info("AdministrationModule.OnInitialized()");

      AppLog.Current.Info("AdministrationModule.OnInitialized() -> Complete");
    }

    /// <summary>
    /// Регистрация типов
    /// </summary>
    public void RegisterTypes( IContainerRegistry containerRegistry )
    {
      AppLog.Current.Info("AdministrationModule.RegisterTypes()");

      // Interactions and commands are registered with global singletons and never touch the
      // container; only the region step uses containerRegistry.
      registerInteractions();
      registerCommands();
      registerRegions(containerRegistry);

      AppLog.Current.Info("AdministrationModule.RegisterTypes() -> Complete");
    }


    /// <summary>
    /// Регистрация интеракций
    /// </summary>
    private void registerInteractions()
    {
      InteractionService.Current.Register<ChangeUserProfileInteraction, ChangeUserProfileView>();
    }

    /// <summary>
    /// Регистрация команд
    /// </summary>
    private void registerCommands()
    {
      // Each string is the key the command is registered under, so anything looking a command up
      // must use exactly the same text.
      CommandManager.Current
        .Register<AddUserProfileCommand>("AddUserProfile")
        .Register<ChangeUserProfileCommand>("ChangeUserProfile")
        .Register<ChangeUserStatusCommand>("ChangeUserStatus")
        .Register<ChangeSettingsCommand>("ChangeSettings");
    }

    /// <summary>
    /// Регистрация регионов
    /// </summary>
    private void registerRegions( IContainerRegistry containerRegistry )
    {
      var tabRegionKey = RegionKeys.AdministratorTabRegion;

      // One shared UserSelectionViewModel answers every resolve of IUserSelection, so the view
      // paired with it below and any other consumer work on the same selection state.
      containerRegistry.RegisterSingleton<IUserSelection, UserSelectionViewModel>();

      ViewModelLocator.Current
        .Register<IUserSelection, UserSelectionView>(tabRegionKey);
    }

    #endregion
  }
}

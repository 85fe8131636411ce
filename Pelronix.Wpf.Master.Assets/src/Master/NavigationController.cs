using Prism.Ioc;
using Pelronix.Wpf.Master.Assets.Shell;

namespace Pelronix.Wpf.Master
{
    /// <summary>
    /// Страницы главного окна.
    /// </summary>
    public enum NavigationTargetPage
    {
        /// <summary> Начальная страница: вход пользователя. </summary>
        SettingsPage,
        /// <summary> Рабочая область с вкладками модулей. </summary>
        WorkspacePage
    }

    /// <summary>
    /// Переключает страницы главного окна.
    /// </summary>
    public class NavigationController
    {
        private ShellViewModel _shell;
        private IContainerProvider _container;

        public NavigationController(ShellViewModel shell, IContainerProvider container)
        {
            _shell = shell;
            _container = container;
        }

        public void NavigateToPage(NavigationTargetPage page)
        {
            AppLog.Current.Info($"NavigationController.NavigateToPage({page})");

            if (page == NavigationTargetPage.SettingsPage)
                _shell.CurrentPage = _container.Resolve<SignInViewModel>();
            else
                _shell.CurrentPage = _container.Resolve<WorkspaceViewModel>();
        }
    }
}

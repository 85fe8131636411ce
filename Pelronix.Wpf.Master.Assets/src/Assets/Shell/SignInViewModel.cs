/*
 * Backs the sign-in page. It offers the names of non-archived users, passes the chosen name and a
 * password to the authorization manager, and on success navigates to the workspace. The password
 * arrives as a method argument, not as a bound property.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Repositories;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Страница входа: пользователь из списка действующих и его пароль.
    /// </summary>
    public class SignInViewModel : BindableBase
    {
        private IAuthorizationManager _authorizationManager;
        private NavigationController _navigationController;
        private string _userName;
        private string _errorMessage;

        public SignInViewModel(IUsersRepository usersRepository, IAuthorizationManager authorizationManager, NavigationController navigationController)
        {
            _authorizationManager = authorizationManager;
            _navigationController = navigationController;

            // Names are read once, at construction, so users added later appear only in a new
            // instance.
            UserNames = usersRepository.Get(false).Select(u => u.FullName).ToArray();
            // Preselects the first user, or null when there are none. The field is set directly,
            // so no change notification is raised.
            _userName = UserNames.FirstOrDefault();
        }

        public IEnumerable<string> UserNames { get; }

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set { SetProperty(ref _errorMessage, value); }
        }

        /// <summary>
        /// Входит и открывает рабочую область.
        /// </summary>
        public void SignIn(string password)
        {
            // On failure the page stays open and shows the localized error text.
            if (!_authorizationManager.SignIn(UserName, password))
            {
                ErrorMessage = AppStrings.GetString("SignInFailed");
                return;
            }

            // The user's Id, not the name, is written to the log before navigating.
            AppLog.Current.Info($"Вход пользователя {_authorizationManager.AuthorizedUser.Id}");
            _navigationController.NavigateToPage(NavigationTargetPage.WorkspacePage);
        }
    }
}

/*
 * Toggles the deactivated state of the selected user. Each run flips Removed, stamps RemoveDate
 * with the local time when deactivating or clears it when restoring, and writes the change through
 * the repository without a confirmation dialog.
 */
using System;
using System.ComponentModel;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Master.Assets;
using System.Windows.Threading;
using Pelronix.Data.Repositories;

namespace Pelronix.Wpf.Master.Modules.Administration.Commands
{
    public class ChangeUserStatusCommand : CommandBase
    {
        IAuthorizationManager _authorizationManager;
        IUsersRepository _usersRepository;
        IUserSelection _userSelection;

        public ChangeUserStatusCommand(IAuthorizationManager authorizationManager, IUserSelection userSelection, IUsersRepository usersRepository)
        {
            _authorizationManager = authorizationManager;
            _usersRepository = usersRepository;
            _userSelection = userSelection;
            _userSelection.PropertyChanged += onUserSelectionPropertyChanged;
        }

        /// <summary>
        /// Disabled when there is no selection and for the account of the currently authorized
        /// user, so the signed-in operator cannot deactivate their own account.
        /// </summary>
        public override bool CanExecute(object parameter) => _userSelection.SelectedUser is not null && _userSelection.SelectedUser.Id != _authorizationManager.AuthorizedUser.Id;

        /// <summary>
        /// Действие при выполнении команды.
        /// </summary>
        /// <param name="parameter">Необходимая информация для выполнения команды.</param>
        public override void Execute(object parameter)
        {
            var user = _userSelection.SelectedUser;
            // The selected User object is changed directly, so the change is visible in memory
            // before Update runs. For example, Removed false becomes true with RemoveDate set to
            // now, and a second run restores false and null.
            user.Removed = !user.Removed;
            if(user.Removed)
                user.RemoveDate = DateTime.Now;

            else
                user.RemoveDate = null;

            _usersRepository.Update(user);

            AppLog.Current.Info($"User status has been changed ({user.Id}, removed: {user.Removed})");
        }

        private void onUserSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(IUserSelection.SelectedUser))
            {
                RaiseCanExecuteChanged();
            }
        }
    }
}

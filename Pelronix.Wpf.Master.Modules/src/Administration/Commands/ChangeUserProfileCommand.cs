/*
 * Edits the profile of the user currently selected in the administration list. The selected User
 * is handed to the profile dialog, and on error-free confirmation the dialog's SourceData is
 * passed to the repository's Update and its Id is logged. The command watches the selection so
 * that its enabled state follows it.
 */
using System.ComponentModel;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Administration.Interaction;

namespace Pelronix.Wpf.Master.Modules.Administration.Commands
{
    public class ChangeUserProfileCommand : CommandBase
    {
        IUsersRepository _usersRepository;
        IUserSelection _userSelection;

        public ChangeUserProfileCommand(IUserSelection userSelection, IUsersRepository usersRepository)
        {
            _usersRepository = usersRepository;
            _userSelection = userSelection;
            // This subscription lets controls bound to the command re-query CanExecute when
            // SelectedUser changes; otherwise they would stay disabled or enabled on a stale
            // selection.
            _userSelection.PropertyChanged += onUserSelectionPropertyChanged;
        }

        /// <summary>
        /// Disabled when nothing is selected, so Execute can read SelectedUser without a null
        /// check.
        /// </summary>
        public override bool CanExecute(object parameter) => _userSelection.SelectedUser is not null;

        /// <summary>
        /// Действие при выполнении команды.
        /// </summary>
        /// <param name="parameter">Необходимая информация для выполнения команды.</param>
        public override void Execute(object parameter)
        {
            AppLog.Current.Info($"{nameof(ChangeUserProfileCommand)}");

            // Создаём взаимодействие.
            var interaction = new ChangeUserProfileInteraction();
            // The dialog starts from the selected user, and after confirmation its SourceData is
            // the object that gets updated.
            interaction.InteractionData.SourceData = _userSelection.SelectedUser;

            // Показываем взаимодействие.
            InteractionService.Current.ShowInteractionModel(interaction, () =>
            {
                // Если на взаимодействии нажато принять.
                if (interaction.Confirmed && !interaction.InteractionData.HasErrors)
                {
                    User user = interaction.InteractionData.SourceData;
                    _usersRepository.Update(user);

                    AppLog.Current.Info($"User profile has been updated ({user.Id})");
                }
            }, true);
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

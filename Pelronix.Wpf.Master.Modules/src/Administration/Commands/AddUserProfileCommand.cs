/*
 * Adds a new operator account by opening an empty profile editor dialog. Once the operator
 * confirms it without validation errors, the edited User goes to the repository and its Id is
 * logged.
 */
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Administration.Interaction;

namespace Pelronix.Wpf.Master.Modules.Administration.Commands
{
    public class AddUserProfileCommand : CommandBase
    {
        IUsersRepository _usersRepository;

        public AddUserProfileCommand(IUsersRepository usersRepository)
        {
            _usersRepository = usersRepository;
        }

        /// <summary>
        /// Always executable, because adding needs no selected user.
        /// </summary>
        public override bool CanExecute(object parameter) => true;

        /// <summary>
        /// Действие при выполнении команды.
        /// </summary>
        /// <param name="parameter">Необходимая информация для выполнения команды.</param>
        public override void Execute(object parameter)
        {
            AppLog.Current.Info($"{nameof(AddUserProfileCommand)}");

            // Создаём взаимодействие.
            var interaction = new ChangeUserProfileInteraction();

            // Показываем взаимодействие.
            InteractionService.Current.ShowInteractionModel(interaction, () =>
            {
                // Если на взаимодействии нажато принять.
                if (interaction.Confirmed && !interaction.InteractionData.HasErrors)
                {
                    // The SourceData of the newly built editor is taken as the new user, and the
                    // Id is logged after Add, so it shows whatever value Add leaves in it.
                    User user = interaction.InteractionData.SourceData;
                    _usersRepository.Add(user);

                    AppLog.Current.Info($"New user has been added ({user.Id})");
                }
            }, true);
        }
    }
}

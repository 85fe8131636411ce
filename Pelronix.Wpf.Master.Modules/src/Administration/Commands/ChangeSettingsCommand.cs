/*
 * Lets staff edit the master configuration in a dialog. The current settings are loaded into the
 * dialog before it opens and are written back only on error-free confirmation, then saved. A
 * failed save is shown to the user and logged, and the exception does not propagate.
 */
using System;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Interactions;

namespace Pelronix.Wpf.Master.Modules.Administration.Commands
{
    public class ChangeSettingsCommand : CommandBase
    {
        MasterConfiguration _configuration;
        AppManager _appManager;

        public ChangeSettingsCommand(MasterConfiguration configuration, AppManager appManager)
        {
            _appManager = appManager;
            _configuration = configuration;
        }

        public override bool CanExecute(object parameter) => true;

        /// <summary>
        /// Действие при выполнении команды с данными конфигурации приложения.
        /// </summary>
        /// <param name="parameter">Необходимая информация для выполнения команды.</param>
        public override void Execute(object parameter)
        {
            AppLog.Current.Info($"{nameof(ChangeSettingsCommand)}");

            // Создаём взаимодействие.
            var interaction = new ChangeSettingsInteraction();
            // Seeds the dialog from the current configuration so it opens with the saved values.
            interaction.InteractionData.SetupData(_configuration);

            // Показываем взаимодействие.
            InteractionService.Current.ShowInteractionModel(interaction, () =>
            {
                // Если на взаимодействии нажато принять.
                if (interaction.Confirmed && !interaction.InteractionData.HasErrors)
                {
                    // The in-memory configuration is changed before Save, so it keeps the new
                    // values even if saving fails.
                    interaction.InteractionData.UpdateConfiguration(_configuration);

                    try
                    {
                        _configuration.Save();
                        // Set only after a successful save, so a failed save leaves the window
                        // closing behaviour unchanged.
                        _appManager.WindowClosingAction = AppManager.WindowClosingActionType.CloseAllWithoutQuestions;
                    }
                    catch (Exception ex)
                    {
                        string message = "Не удалось сохранить файл конфигурации\n" + ex.Message;
                        InteractionService.Current.ShowErrorMessage(message);
                        AppLog.Current.Error(message);
                    }
                }
            }, true);
        }
    }
}

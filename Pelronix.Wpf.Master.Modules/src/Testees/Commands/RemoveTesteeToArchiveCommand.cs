/*
 * Moves the selected testee to the archive after the user confirms. The record is not deleted: it
 * is marked removed with a removal time and saved through the repository. The restore command
 * clears these same two fields. A failed update is shown to the user and logged.
 */
using System;
using System.ComponentModel;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class RemoveTesteeToArchiveCommand : CommandBase
    {
        private ITesteesRepository _testeesRepository;
        private ITesteeSelection _testeeSelection;

        public RemoveTesteeToArchiveCommand(ITesteeSelection testeeSelection, ITesteesRepository testeesRepository)
        {
            _testeesRepository = testeesRepository;
            _testeeSelection = testeeSelection;

            _testeeSelection.PropertyChanged += onTesteeSelectionPropertyChanged;
        }


        public override bool CanExecute(object parameter) => _testeeSelection.SelectedTestee != null;

        public override void Execute(object parameter)
        {
            ConfirmationInteraction questionInteraction = new ConfirmationInteraction();
            // FullName fills the {0} placeholder in RemoveMessage, so the user sees whom they are
            // archiving.
            questionInteraction.Message = String.Format(RemoveMessage, _testeeSelection.SelectedTestee.FullName);

            InteractionService.Current.ShowInteractionModel(questionInteraction,
                () =>
                {
                    if (questionInteraction.Confirmed == true)
                    {
                        try
                        {
                            // The selection is read again inside the callback rather than captured
                            // before the dialog; it is the same testee as long as the selection
                            // has not changed in between.
                            Testee testee = _testeeSelection.SelectedTestee;

                            // Removed and RemoveDate are set together, the same pair the restore
                            // command resets. If Update throws, the in-memory testee still carries
                            // both values.
                            testee.Removed = true;
                            testee.RemoveDate = DateTime.Now;

                            _testeesRepository.Update(testee);

                            AppLog.Current.Info(String.Format("Testee removed ({0})", testee.Id));
                        }
                        catch (Exception ex)
                        {
                            InteractionService.Current.ShowErrorMessage(ErrorMessages.SaveDataFailed);
                            AppLog.Current.Error("*** SAVE DATA EXCEPTION - Testee");
                            AppLog.Current.Error(ex.Message);
                        }
                    }
                });
        }

        #region --- Internal ---

        /// <summary>
        /// Holds one {0} placeholder, which String.Format fills with the testee's full name.
        /// </summary>
        private static readonly string RemoveMessage = "Переместить выбранного сотрудника ({0}) в архив? Впоследствии в окне архива его можно будет восстановить";

        private void onTesteeSelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITesteeSelection.SelectedTestee))
                RaiseCanExecuteChanged();
        }

        private class ErrorMessages
        {
            public static readonly string SaveDataFailed = "Не удалось переместить испытуемого в архив";
        }

        #endregion
    }
}

/*
 * Brings the testee selected in the archive back into the register by clearing the removed flag
 * and removal date and saving the record. Unlike archiving, there is no confirmation step.
 * CanExecute follows the archive selection through its PropertyChanged event. A failed update is
 * shown to the user and logged.
 */
using System;
using System.ComponentModel;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class RestoreTesteeFromArchiveCommand : CommandBase
    {
        private ITesteesRepository _testeesRepository;
        private ITesteeArchiveSelection _testeeArchive;

        public RestoreTesteeFromArchiveCommand(ITesteeArchiveSelection testeeArchive, ITesteesRepository testeesRepository)
        {
            _testeesRepository = testeesRepository;
            _testeeArchive = testeeArchive;

            _testeeArchive.PropertyChanged += onTesteeArchivePropertyChanged;
        }


        public override bool CanExecute(object parameter) => _testeeArchive.SelectedTestee != null;

        public override void Execute(object parameter)
        {
            try
            {
                Testee testee = _testeeArchive.SelectedTestee;

                // Undoes exactly the two fields set when archiving; RemoveDate becomes null
                // because the testee no longer has a removal time.
                testee.Removed = false;
                testee.RemoveDate = null;

                // If Update throws, the in-memory testee already shows as restored even though the
                // stored record does not.
                _testeesRepository.Update(testee);

                AppLog.Current.Info(String.Format("Testee restored ({0})", testee.Id));
            }
            catch (Exception ex)
            {
                InteractionService.Current.ShowErrorMessage(ErrorMessages.SaveDataFailed);
                AppLog.Current.Error("*** SAVE DATA EXCEPTION - Testee");
                AppLog.Current.Error(ex.Message);
            }
        }

        #region --- Internal ---

        private void onTesteeArchivePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITesteeArchiveSelection.SelectedTestee))
                RaiseCanExecuteChanged();
        }

        private class ErrorMessages
        {
            public static readonly string SaveDataFailed = "Не удалось восстановить данные испытуемого из архива";
        }

        #endregion
    }
}

/*
 * Removes the pin between the testee and the employee pinned to them («открепить»). Enabled while
 * someone is pinned.
 */
using System;
using System.ComponentModel;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Commands
{
    public class UnlinkEmployeesCommand : CommandBase
    {
        private ICompatibilityViewer _compatibilityViewer;
        private IPinnedTesteesRepository _pinnedTesteesRepository;

        public UnlinkEmployeesCommand(ICompatibilityViewer compatibilityViewer, IPinnedTesteesRepository pinnedTesteesRepository)
        {
            _pinnedTesteesRepository = pinnedTesteesRepository;
            _compatibilityViewer = compatibilityViewer;
            _compatibilityViewer.PropertyChanged += onCompatibilityViewerPropertyChanged;
        }

        /// <summary>
        /// Depends on the pinned employee, not on the table selection: unlinking is possible
        /// whichever row is selected.
        /// </summary>
        public override bool CanExecute(object parameter) => _compatibilityViewer.AttachedTestee != null;

        public override void Execute(object parameter)
        {
            try
            {
                // The pin is removed by the testee's Id alone. CompatibilityViewModel then reloads
                // AttachedTestee from the repository's DataChanged event, and that reload disables
                // this command.
                _pinnedTesteesRepository.RemovePin(_compatibilityViewer.Testee.Id);
            }
            catch (Exception exc)
            {
                // Any failure, an unset testee included, is logged and shown to the user.
                AppLog.Current.Error("UnlinkEmployeesCommand");
                AppLog.Current.Error(exc.Message);
                InteractionService.Current.ShowErrorMessage("Не удалось открепить сотрудника");
            }
        }

        private void onCompatibilityViewerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Watches AttachedTestee because CanExecute reads only that property.
            if (e.PropertyName == nameof(ICompatibilityViewer.AttachedTestee))
                RaiseCanExecuteChanged();
        }
    }
}

/*
 * Pins the candidate selected in the compatibility table to the testee («прикрепить»). Enabled
 * while the viewer says the candidate can be pinned.
 */
using System;
using System.ComponentModel;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Commands
{
    public class LinkEmployeesCommand : CommandBase
    {
        private ICompatibilityViewer _compatibilityViewer;
        private IPinnedTesteesRepository _pinnedTesteesRepository;

        public LinkEmployeesCommand(ICompatibilityViewer compatibilityViewer, IPinnedTesteesRepository pinnedTesteesRepository)
        {
            _pinnedTesteesRepository = pinnedTesteesRepository;
            _compatibilityViewer = compatibilityViewer;
            // CanExecute is re-queried only when the viewer reports that CanPin changed.
            _compatibilityViewer.PropertyChanged += onCompatibilityViewerPropertyChanged;
        }

        /// <summary>
        /// In CompatibilityViewModel, CanPin is false while the testee or the candidate is null, or
        /// while the candidate is already the pinned employee.
        /// </summary>
        public override bool CanExecute(object parameter) => _compatibilityViewer.CanPin;

        public override void Execute(object parameter)
        {
            try
            {
                // Only the repository is written. CompatibilityViewModel listens to its
                // DataChanged event and refreshes AttachedTestee and CanPin itself.
                _pinnedTesteesRepository.SetPin(_compatibilityViewer.Testee.Id, _compatibilityViewer.Candidate.Id);
            }
            catch (Exception exc)
            {
                // Any failure, including an unset testee or candidate, is logged and shown to the
                // user instead of leaving the command.
                AppLog.Current.Error("LinkEmployeesCommand");
                AppLog.Current.Error(exc.Message);
                InteractionService.Current.ShowErrorMessage("Не удалось прикрепить сотрудника");
            }
        }

        private void onCompatibilityViewerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ICompatibilityViewer.CanPin))
                RaiseCanExecuteChanged();
        }
    }
}

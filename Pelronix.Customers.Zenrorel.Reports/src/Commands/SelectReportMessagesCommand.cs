/*
 * Lets the user choose one goal and one conclusion for the test group selected in the reports
 * tree, then saves the choice. Execute builds a selection view model from the full GetMessages
 * result, preselects the group's current messages and shows it modally. On confirmation, the close
 * callback clears the group's mappings, attaches each chosen message and asks the reports
 * controller to refresh the report. The command is enabled only when
 * GroupProperties.CanChangeConclusion accepts SelectedResults, and this is rechecked whenever that
 * property changes.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;

using Pelronix.Wpf;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;

using Pelronix.Wpf.Master.Modules.Reports;

using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Customers.Zenrorel.Reports.Interactions;

namespace Pelronix.Customers.Zenrorel.Reports.Commands
{
    public class SelectReportMessagesCommand : CommandBase
    {
        private IReportsTree _reportsTree;
        private IReportMessagesRepository _messagesRepository;
        private IReportsController _reportsController;

        public SelectReportMessagesCommand(IReportsTree reportsTree, IReportsController reportsController, 
            IReportMessagesRepository messagesRepository)
            : base()
        {
            _reportsController = reportsController;
            _messagesRepository = messagesRepository;
            _reportsTree = reportsTree;
            _reportsTree.PropertyChanged += new PropertyChangedEventHandler(onReportsTreePropertyChanged);
        }

        public override bool CanExecute(object parameter)
        {
            return GroupProperties.CanChangeConclusion(_reportsTree.SelectedResults);
        }

        public override void Execute(object parameter)
        {
            var selectionViewModel = createSelectionViewModel();
            var selectionInteraction = new SelectReportMessagesInteraction(selectionViewModel);

            // The callback runs when the interaction closes, and nothing is written unless the
            // user confirmed.
            InteractionService.Current.ShowInteractionModel(selectionInteraction, () =>
            {
                if (selectionInteraction.Confirmed)
                {
                    var testGroupId = _reportsTree.SelectedResults.Group.SourceEntitie.Id;
                    try
                    {
                        // Mappings are cleared first, so the group ends up with only the new
                        // choices. For example, a group mapped to goal A and conclusion B,
                        // confirmed with goal C and no conclusion, keeps only C, because
                        // saveReportMessage skips a null or invalid selection.
                        _messagesRepository.ClearMappings(testGroupId);

                        saveReportMessage(testGroupId, selectionViewModel.Goals.SelectedMessage);
                        saveReportMessage(testGroupId, selectionViewModel.Conclusions.SelectedMessage);

                        // saveReportMessage catches its own errors, so the report is refreshed
                        // even if an attach failed. Only a failure in ClearMappings or
                        // UpdateReport reaches this catch, and a ClearMappings failure also skips
                        // both saves and the refresh.
                        _reportsController.UpdateReport();
                    }
                    catch (Exception exc)
                    {
                        AppLog.Current.Error("Set report message");
                        AppLog.Current.Error(exc.Message);
                    }
                }
            }, true);
        }

        void onReportsTreePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IReportsTree.SelectedResults))
                RaiseCanExecuteChanged();
        }

        private SelectReportMessagesViewModel createSelectionViewModel()
        {
            var reportMessages = _messagesRepository.GetMessages().ToArray();
            var viewModel = new SelectReportMessagesViewModel();
            viewModel.SetMessages(reportMessages);

            // The group id is read from the current tree selection, which CanExecute has already
            // accepted.
            var selectedMessages = _messagesRepository.GetMessages(_reportsTree.SelectedResults.Group.SourceEntitie.Id);

            // When the repository returns null, the dialog opens with nothing preselected.
            if (selectedMessages != null)
                viewModel.SetSelectedMessages(selectedMessages);

            return viewModel;
        }

        /// <summary>
        /// Attaches one chosen message to the group. An invalid or missing selection is silently
        /// skipped.
        /// </summary>
        private void saveReportMessage(int testGroupId, MessageViewModel messageViewModel)
        {
            if (messageViewModel == null || !messageViewModel.IsValid)
                return;

            var reportMessage = messageViewModel.Entitie;
             
            AppLog.Current.Info($"Attach report message: TestGroup {testGroupId}, ReportMessage {reportMessage.Id}");

            try
            {
                // Locking marks the message as in use, so RemoveReportMessageCommand will hide it
                // rather than delete it. Update runs only when the flag actually changes, which
                // skips a write for a message that is already locked.
                if (!reportMessage.Locked)
                {
                    reportMessage.Locked = true;
                    _messagesRepository.Update(reportMessage);
                }

                var mappingEntity = new ReportMessageMapping()
                {
                    MessageId = reportMessage.Id,
                    TestGroupId = testGroupId
                };

                // The mapping is added after the lock. If Update throws, the catch is reached
                // first and no mapping is created for that message.
                _messagesRepository.Add(mappingEntity);
            }
            catch (Exception exc)
            {
                AppLog.Current.Error("Save report message");
                AppLog.Current.Error(exc.Message);
            }
        }
    }
}

/*
 * Combines one goal selector and one conclusion selector for choosing the texts of a report.
 * SetMessages fills both with the entities that can be set, split by type, and SetSelectedMessages
 * then marks the current choices. MessageSelected is kept in step by watching both selectors and
 * is true while either has any selection, the automatic placeholder included.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    public class SelectReportMessagesViewModel : BindableBase
    {
        private bool _messageSelected;

        public MessageSelectionViewModel Goals { get; } = new MessageSelectionViewModel();
        public MessageSelectionViewModel Conclusions { get; } = new MessageSelectionViewModel();

        public SelectReportMessagesViewModel()
        {
            Goals.PropertyChanged += onMessageSelectionPropertyChanged;
            Conclusions.PropertyChanged += onMessageSelectionPropertyChanged;
        }

        /// <summary>
        /// Сообщения выбраны
        /// </summary>
        public bool MessageSelected
        {
            get => _messageSelected;
            private set => SetProperty(ref _messageSelected, value);
        }

        public void SetMessages(IEnumerable<ReportMessage> entities)
        {
            // Only entities with CanBeSet pass; the query is lazy and is enumerated separately by
            // each selector.
            var settableEntities = entities.Where(e => e.CanBeSet);
            Goals.SetMessages(settableEntities.Where(e => e.MessageType == ReportMessageType.Goal));
            Conclusions.SetMessages(settableEntities.Where(e => e.MessageType == ReportMessageType.Conclusion));
        }

        public void SetSelectedMessages(IEnumerable<ReportMessage> entities)
        {
            // A null list leaves the current selections as they are; within a list only the first
            // goal and the first conclusion are used.
            if (entities == null)
                return;

            ReportMessage goal = entities.FirstOrDefault(e => e.MessageType == ReportMessageType.Goal);
            if (goal != null)
                Goals.SetSelectedMessage(goal);


            ReportMessage conclusion = entities.FirstOrDefault(e => e.MessageType == ReportMessageType.Conclusion);
            if (conclusion != null)
                Conclusions.SetSelectedMessage(conclusion);
        }

        private void onMessageSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MessageSelectionViewModel.SelectedMessage))
            {
                MessageSelected = Goals.SelectedMessage != null || Conclusions.SelectedMessage != null;
            }
        }
    }
}

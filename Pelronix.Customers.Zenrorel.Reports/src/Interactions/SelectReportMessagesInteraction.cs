/*
 * Wraps a message selection view model in a confirmation dialog that can be accepted only once a
 * message is selected. The constructor subscribes to the selection's property changes. Each
 * MessageSelected change makes the accept command re-query CanConfirm.
 */
using System.ComponentModel;
using Prism.Commands;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Customers.Zenrorel.Reports.Interactions
{
    /// <summary>
    /// Интеракция для выбора стандартного отчета из доступных типовых.
    /// </summary>
    public class SelectReportMessagesInteraction : ConfirmationInteraction
    {
        public SelectReportMessagesInteraction(SelectReportMessagesViewModel messageSelection)
        {
            MessagesSelection = messageSelection;
            MessagesSelection.PropertyChanged += OnMessagesSelectionPropertyChanged;
        }

        public SelectReportMessagesViewModel MessagesSelection { get; }

        protected override bool CanConfirm()
        {
            return MessagesSelection.MessageSelected;
        }

        private void OnMessagesSelectionPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The cast requires AcceptCommand to derive from DelegateCommandBase so that bound
            // controls re-evaluate CanConfirm immediately.
            if (e.PropertyName == nameof(SelectReportMessagesViewModel.MessageSelected))
                ((DelegateCommandBase)AcceptCommand).RaiseCanExecuteChanged();
        }
    }
}

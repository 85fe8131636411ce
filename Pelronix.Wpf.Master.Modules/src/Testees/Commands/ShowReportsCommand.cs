/*
 * Asks the reports part of the program to show the reports of the selected testee by publishing an
 * event with that testee's short info. The command is enabled only while a testee is selected. It
 * refreshes that state whenever the selection changes.
 */
using Prism.Events;

using Pelronix.Data.Entities;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Master.Assets.Events;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class ShowReportsCommand : CommandBase
    {
        private IEventAggregator _eventAggregator;
        private ITesteeSelection _testeeSelection;


        public ShowReportsCommand(ITesteeSelection testeeSelection, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _testeeSelection = testeeSelection;

            _testeeSelection.PropertyChanged += onTesteeSelectionPropertyChanged;
        }

        /// <summary>
        /// The null check guards Execute, which reads the selected testee's short info.
        /// </summary>
        public override bool CanExecute(object parameter) => _testeeSelection.SelectedTestee != null;

        public override void Execute(object parameter)
        {
            // The command only publishes; whoever subscribes to ShowTesteeReportsEvent opens and
            // fills the reports view.
            _eventAggregator.GetEvent<ShowTesteeReportsEvent>().Publish(new ShowTesteeReportsEventData(_testeeSelection.GetSelectedTesteeShortInfo()));
        }


        private void onTesteeSelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITesteeSelection.SelectedTestee))
                RaiseCanExecuteChanged();
        }
    }
}

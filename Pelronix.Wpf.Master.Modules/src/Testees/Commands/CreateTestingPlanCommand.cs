/*
 * Publishes a request to build a testing plan for the selected testee. A testee must be selected
 * and not busy, and the Rutoken monitor must report the activation feature. CanExecute is
 * re-evaluated when the selection or the busy flag changes. The key is checked only on Execute, so
 * a missing key leaves the command enabled but stops the run with an error.
 */
using System.ComponentModel;

using Prism.Events;

using Pelronix.Rutoken.Common;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets.Events;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class CreateTestingPlanCommand : CommandBase
    {
        private IEventAggregator _eventAggregator;
        private ITesteeSelection _testeeSelection;
        private RutokenMonitor _rutokenMonitor;


        public CreateTestingPlanCommand(ITesteeSelection testeeSelection, IEventAggregator eventAggregator, RutokenMonitor rutokenMonitor)
        {
            _rutokenMonitor = rutokenMonitor;
            _eventAggregator = eventAggregator;
            _testeeSelection = testeeSelection;

            _testeeSelection.PropertyChanged += onTesteeSelectionPropertyChanged;
        }


        public override bool CanExecute(object parameter) 
        {
            return _testeeSelection.SelectedTestee != null && _testeeSelection.IsSelectedTesteeBusy == false;
        }

        public override void Execute(object parameter)
        {
            // Checked on every Execute, not in CanExecute, so the key is looked up at the moment
            // testing is requested; when it is missing nothing is published.
            if (!_rutokenMonitor.ContainsFeature(null))
            {
                InteractionService.Current.ShowErrorMessage(ErrorStrings.NoActivationKey);
                return;
            }

            // Sends only the short info of the selected testee; whoever subscribes to
            // CreateTestingPlanEvent builds the plan.
            _eventAggregator.GetEvent<CreateTestingPlanEvent>().Publish(new CreateTestingPlanEventData(_testeeSelection.GetSelectedTesteeShortInfo()));
        }

        private void onTesteeSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both properties feed CanExecute, so a change to either one must refresh the command
            // state.
            if (e.PropertyName == nameof(ITesteeSelection.SelectedTestee) || e.PropertyName == nameof(ITesteeSelection.IsSelectedTesteeBusy))
                RaiseCanExecuteChanged();
        }

        private static class ErrorStrings
        {
            public static readonly string NoActivationKey = "Не найден ключ активации Rutoken. Тестирование не может быть запущено";
        }
    }
}

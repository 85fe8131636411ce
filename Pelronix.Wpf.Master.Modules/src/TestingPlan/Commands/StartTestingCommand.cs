/*
 * Starts testing in two stages. Executing the command offers the free workplaces to the workplace
 * selection, and picking one there triggers the actual start. The testee, the chosen workplace and
 * the controller's plan are bundled into a TestingInfo and checked against the activation keys and
 * the workplace's error flags. If the checks pass, the bundle is published as a StartTestingEvent
 * and the controller is cleared. Availability is re-queried whenever the controller reports a
 * change to its tests or testee.
 */
using Prism.Events;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Events;
using Pelronix.Data;
using Pelronix.Network.Local;
using Pelronix.Rutoken.Common;
using Pelronix.Tests;
namespace Pelronix.Wpf.Master.Modules.TestingPlan.Commands
{
    public class StartTestingCommand: CommandBase
    {
        private ITestingPlanWorkplaces _workplaceSelection;
        private ITestingPlanController _testingPlanController;
        private IEventAggregator _eventAggregator;
        private RutokenMonitor _rutokenMonitor;

        /// <summary>
        /// Subscribes to PropertyChanged on both sources, so the command reacts both to workplace
        /// picks and to plan changes.
        /// </summary>
        public StartTestingCommand(
            ITestingPlanWorkplaces workplaceSelection,
            ITestingPlanController testingPlanController, 
            IEventAggregator eventAggregator,
            RutokenMonitor rutokenMonitor)
        {
            _rutokenMonitor = rutokenMonitor;
            _testingPlanController = testingPlanController;
            _testingPlanController.PropertyChanged += onTestingPlanControllerPropertyChanged;
            _workplaceSelection = workplaceSelection;
            _workplaceSelection.PropertyChanged += onWorkplaceSelectionPropertyChanged;
            _eventAggregator = eventAggregator;
        }

        public override bool CanExecute(object parameter)
        {
            // The command is enabled only when a testee is set and the controller reports that it
            // contains tests; the parameter is ignored.
            return _testingPlanController.TesteeInfo != null && _testingPlanController.ContainTests;
        }

        public override void Execute(object parameter)
        {
            // Nothing starts here; the start happens in onWorkplaceSelected once a workplace is
            // picked from this list.
            _workplaceSelection.SetWorkplaces(getFreeWorkplaces());
        }

        private void onWorkplaceSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_workplaceSelection.SelectedWorkplace))
            {
                onWorkplaceSelected();
            }
        }

        private void onTestingPlanControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_testingPlanController.ContainTests))
            {
                RaiseCanExecuteChanged();
            }
            else if (e.PropertyName == nameof(_testingPlanController.TesteeInfo))
            {
                RaiseCanExecuteChanged();
            }
        }

        private void onWorkplaceSelected()
        {
            // A cleared selection starts nothing.
            if (_workplaceSelection.SelectedWorkplace == null) return;

            var info = new TestingInfo();
            info.Testee = _testingPlanController.TesteeInfo;
            info.Workplace = _workplaceSelection.SelectedWorkplace;
            info.TestingPlan = _testingPlanController.GetTestingPlan();
            
            if (canStartTesting(info))
            {
                var e = new StartTestingEventData();
                e.TestingInfo = info;
                _eventAggregator.GetEvent<StartTestingEvent>().Publish(e);
                // The controller is cleared only after a successful publish; after a refusal the
                // plan stays, so another workplace can be picked.
                _testingPlanController.Clear();
            }
        }

        private IEnumerable<WorkplaceInfo> getFreeWorkplaces()
        {
            var e = new WorkplacesDiscoveryEventData();
            _eventAggregator.GetEvent<WorkplacesDiscoveryEvent>().Publish(e);
            // Relies on a subscriber filling Workplaces during Publish. If none does, this returns
            // null rather than an empty sequence. Busy workplaces are filtered out lazily.
            return e.Workplaces?.Where(w => !w.IsBusy);
        }

        /// <summary>
        /// Messages shown by canStartTesting, one for each refusal reason.
        /// </summary>
        private class ErrorStrings
        {
            public static readonly string ExternalDevices = "Выбранные тесты используют пульт для проведения тестирования и не могут быть запущены на выбранном рабочем месте";
            public static readonly string NoSlaveActivationKey = "На компьютере испытуемого не подключен ключ активации Rutoken. Тестирование не может быть запущено на выбранном рабочем месте";
            public static readonly string NoMasterActivationKey = "На компьютере психолога не подключен ключ активации Rutoken";
        }

        private bool canStartTesting(TestingInfo info)
        {
            // Checks run in order, and the first failure shows its message and returns false. The
            // local key check comes first and passes true as the last argument; the workplace
            // checks pass false.
            if (!_rutokenMonitor.ContainsFeature(null))
            {
                InteractionService.Current.ShowErrorMessage(ErrorStrings.NoMasterActivationKey, null, true);
                return false;
            }

            if (info.Workplace.Error.HasFlag(ErrorFlags.SlaveLicense))
            {
                InteractionService.Current.ShowErrorMessage(ErrorStrings.NoSlaveActivationKey, null, false);
                return false;
            }

            // The external-device check applies only to workplaces flagged Pult. On such a
            // workplace, a plan with any test whose metadata sets UseExternalDevices is refused.
            // The same plan passes on a workplace without the flag.
            if (info.Workplace.Error.HasFlag(ErrorFlags.Pult))
            {
                if(info.TestingPlan.TestsGroups.Any(g=>g.Tests.Any(t=> Metadata.GetTestInfo(t.TestType).UseExternalDevices)))
                {
                    InteractionService.Current.ShowErrorMessage(ErrorStrings.ExternalDevices, null, false);
                    return false;
                }
            }
            return true;
        }
    }
}

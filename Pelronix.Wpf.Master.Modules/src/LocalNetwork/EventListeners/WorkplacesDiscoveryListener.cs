/*
 * Answers workstation discovery requests: once subscribed through the Prism event aggregator, it
 * puts the workplaces controller's current info on each WorkplacesDiscoveryEvent's data, setting a
 * property rather than returning a value.
 */
using Prism.Events;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.EventListeners
{
    public class WorkplacesDiscoveryListener : IEventListener
    {
        private IWorkplacesController _workplacesController;

        public WorkplacesDiscoveryListener(IWorkplacesController workplacesController)
        {
            _workplacesController = workplacesController;
        }

        public void Subscribe(IEventAggregator eventAggregator)
        {
            eventAggregator
                .GetEvent<WorkplacesDiscoveryEvent>()
                .Subscribe(onWorkplacesDiscovery);
        }

        private void onWorkplacesDiscovery(WorkplacesDiscoveryEventData eventData)
        {
            // Plain assignment, so it replaces any list already set on the same event data.
            eventData.Workplaces = _workplacesController.GetWorkplacesInfo();
        }
    }
}

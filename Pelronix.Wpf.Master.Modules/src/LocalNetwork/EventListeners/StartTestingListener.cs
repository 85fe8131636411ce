/*
 * Relays each StartTestingEvent published through the Prism event aggregator to the workplaces
 * controller, which starts the described testing plan.
 */
using Prism.Events;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.EventListeners
{
    public class StartTestingListener : IEventListener
    {
		IWorkplacesController _workplacesController;

		public StartTestingListener(IWorkplacesController workplacesController)
		{ 
			_workplacesController = workplacesController;
        }

		public void Subscribe(IEventAggregator eventAggregator)
		{
            eventAggregator.GetEvent<StartTestingEvent>().Subscribe(onRunTesting);
        }

		void onRunTesting(StartTestingEventData eventData)
		{
			// The whole testing info is passed on; choosing the workplace is left to the
			// controller.
			_workplacesController.RunTesting(eventData.TestingInfo);
        }
    }
}

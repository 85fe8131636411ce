/*
 * Blocks a shutdown request while a test runs: after Subscribe registers it with the Prism event
 * aggregator, each ShutdownRequestEvent checks the controller's workstation info and adds a cancel
 * reason if any workstation is busy.
 */
using System.Linq;
using Prism.Events;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.EventListeners
{
    public class ShutdownRequestListener : IEventListener
    {
        private IWorkplacesController _workplacesController;

        public ShutdownRequestListener(IWorkplacesController workplacesController)
        {
            _workplacesController = workplacesController;
        }

        public void Subscribe(IEventAggregator eventAggregator)
        {
            eventAggregator
                .GetEvent<ShutdownRequestEvent>()
                .Subscribe(onShutdownRequest);
        }

        private void onShutdownRequest(ShutdownRequestEventData data)
        {
            // The list is fetched again on every request, so the check sees the current state; an
            // empty list adds no reason and leaves the request alone.
            if (_workplacesController
                .GetWorkplacesInfo()
                .Any(w => w.IsBusy)
            )
            {
                data.AddCancelReason(Strings.TestRunning);
            }
        }

        private class Strings
        {
            public static readonly string TestRunning = "Завершение программы невозможно при запущенном тестировании";
        }
    }
}

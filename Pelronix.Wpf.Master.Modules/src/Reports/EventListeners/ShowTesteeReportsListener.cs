/*
 * Shows the reports of the testee named by ShowTesteeReportsEvent, then brings the reports page up.
 */
using Prism.Events;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.Reports.EventListeners
{
  public class ShowTesteeReportsListener : IEventListener
  {
    private IReportsController _reportsController;

    public ShowTesteeReportsListener( IReportsController reportsController )
    {
      _reportsController = reportsController;
    }

    /// <summary>
    /// Handlers run only after this is called with the event aggregator.
    /// </summary>
    public void Subscribe( IEventAggregator eventAggregator )
    {
      eventAggregator.GetEvent<ShowTesteeReportsEvent>().Subscribe(onShowTesteeReports);
    }

    private void onShowTesteeReports( ShowTesteeReportsEventData eventData )
    {
      // The reports are loaded before navigating, so the reports page opens with this testee
      // already set.
      _reportsController.ShowReports(eventData.Testee);
      ViewModelLocator.Current.Navigate("Reports");
    }
  }
}

/*
 * Hands the testee of each CreateTestingPlanEvent to the testing plan controller, then navigates
 * to the TestingPlan page; nothing is received until Subscribe has been called with the event
 * aggregator.
 */
using Prism.Events;

using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.EventListeners
{
  /// <summary>
  /// Открывает план испытаний для испытуемого по запросу на его составление
  /// </summary>
  public class CreateTestingPlanListener : IEventListener
  {
    private ITestingPlanController _testingPlanController;

    public CreateTestingPlanListener( ITestingPlanController testingPlanController )
    {
      _testingPlanController = testingPlanController;
    }

    public void Subscribe( IEventAggregator eventAggregator )
    {
      eventAggregator.GetEvent<CreateTestingPlanEvent>().Subscribe(onCreateTestingPlan);
    }

    private void onCreateTestingPlan( CreateTestingPlanEventData data )
    {
      // The testee is set before navigating, so the controller already holds it when the
      // TestingPlan page opens.
      _testingPlanController.TesteeInfo = data.Testee;

      ViewModelLocator.Current.Navigate("TestingPlan");
    }
  }
}

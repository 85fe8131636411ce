/*
 * Prism event asking a subscriber to compose a testing plan. Its payload carries only the testee,
 * fixed at construction.
 */
using Prism.Events;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Составить план тестирования для испытуемого. </summary>
    public class CreateTestingPlanEvent : PubSubEvent<CreateTestingPlanEventData>
    {
    }

    public class CreateTestingPlanEventData
    {
        public CreateTestingPlanEventData(TesteeShortInfo testee)
        {
            Testee = testee;
        }

        public TesteeShortInfo Testee { get; }
    }
}

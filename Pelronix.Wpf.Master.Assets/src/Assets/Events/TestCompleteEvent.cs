/*
 * Prism event raised when a workplace finishes a test. The payload carries who was tested, where,
 * and the test results.
 */
using Prism.Events;
using Pelronix.Tests;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> На рабочем месте завершен тест. </summary>
    public class TestCompleteEvent : PubSubEvent<TestCompleteEventData>
    {
    }

    /// <summary>
    /// Payload properties are read-only once built, though Results still refers to the caller's
    /// TestResults object.
    /// </summary>
    public class TestCompleteEventData
    {
        public TestCompleteEventData(TesteeShortInfo testee, TestResults results, WorkplaceInfo workplace)
        {
            Testee = testee;
            Results = results;
            Workplace = workplace;
        }

        public TesteeShortInfo Testee { get; }

        public TestResults Results { get; }

        public WorkplaceInfo Workplace { get; }
    }
}

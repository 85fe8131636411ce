/*
 * Prism event announcing that a test has started on a workplace. The payload wraps one
 * TestStartedInfo with the testee, the run and the workplace.
 */
using Prism.Events;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> На рабочем месте начат тест. </summary>
    public class TestStartedEvent : PubSubEvent<TestStartedEventData>
    {
    }

    public class TestStartedEventData
    {
        public TestStartedEventData(TestStartedInfo testStartedInfo)
        {
            TestStartedInfo = testStartedInfo;
        }

        public TestStartedInfo TestStartedInfo { get; }
    }
}

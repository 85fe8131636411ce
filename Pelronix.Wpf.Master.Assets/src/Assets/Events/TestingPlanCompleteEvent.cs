using Prism.Events;
using Pelronix.Tests;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> План тестирования выполнен или прерван. </summary>
    public class TestingPlanCompleteEvent : PubSubEvent<TestingPlanCompleteEventData>
    {
    }

    public class TestingPlanCompleteEventData
    {
        public TestingPlanCompleteEventData(TestingInfo testingInfo, TestType? errorTest)
        {
            TestingInfo = testingInfo;
            ErrorTest = errorTest;
        }

        public TestingInfo TestingInfo { get; }

        /// <summary> Тест, на котором план прервался с ошибкой. </summary>
        public TestType? ErrorTest { get; }
    }
}

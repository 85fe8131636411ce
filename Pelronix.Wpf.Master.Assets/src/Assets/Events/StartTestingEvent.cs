using Prism.Events;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Запуск плана тестирования на рабочем месте. </summary>
    public class StartTestingEvent : PubSubEvent<StartTestingEventData>
    {
    }

    public class StartTestingEventData
    {
        public TestingInfo TestingInfo { get; set; }
    }
}

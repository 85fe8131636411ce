using Prism.Events;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Рабочее место отключилось. </summary>
    public class WorkplaceDisconnectedEvent : PubSubEvent<WorkplaceDisconnectedEventData>
    {
    }

    public class WorkplaceDisconnectedEventData
    {
        public WorkplaceInfo Workplace { get; set; }

        /// <summary> Испытуемый, тестировавшийся на рабочем месте. </summary>
        public Testee Testee { get; set; }
    }
}

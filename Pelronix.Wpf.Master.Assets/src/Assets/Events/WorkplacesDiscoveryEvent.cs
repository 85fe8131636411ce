using Prism.Events;
using System.Collections.Generic;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Запрос рабочих мест: слушатель заполняет Workplaces. </summary>
    public class WorkplacesDiscoveryEvent : PubSubEvent<WorkplacesDiscoveryEventData>
    {
    }

    public class WorkplacesDiscoveryEventData
    {
        public IEnumerable<WorkplaceInfo> Workplaces { get; set; }
    }
}

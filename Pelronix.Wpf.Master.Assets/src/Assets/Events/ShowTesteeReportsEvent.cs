/*
 * Prism event asking subscribers to show the reports of one testee, passed as a read-only payload
 * property.
 */
using Prism.Events;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Показать отчеты испытуемого. </summary>
    public class ShowTesteeReportsEvent : PubSubEvent<ShowTesteeReportsEventData>
    {
    }

    public class ShowTesteeReportsEventData
    {
        public ShowTesteeReportsEventData(TesteeShortInfo testee)
        {
            Testee = testee;
        }

        public TesteeShortInfo Testee { get; }
    }
}

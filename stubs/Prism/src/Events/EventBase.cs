// Stands in for Prism's Prism.Events.EventBase (Prism is not served here).
namespace Prism.Events
{
    /// <summary>
    /// Base of the events that <see cref="IEventAggregator"/> hands out.
    /// </summary>
    public abstract class EventBase
    {
    }
}

// Stands in for Prism's Prism.Events.IEventAggregator (Prism is not served here): only the members this program calls.
namespace Prism.Events
{
    /// <summary>
    /// Hands out one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}

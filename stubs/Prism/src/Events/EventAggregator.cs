// Stands in for Prism's Prism.Events.EventAggregator (Prism is not served here).
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>
    /// Keeps one instance of each event type, created on first request.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}

// Stands in for Prism's Prism.Events.PubSubEvent<TPayload> (Prism is not served here): only the members this program calls.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>
    /// Event with a payload. Publish calls every subscriber at once, on the publisher's thread,
    /// so the publisher can read back what the subscribers wrote into the payload.
    /// Subscribers are held by strong references.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();

            foreach (var action in subscribers)
                action(payload);
        }
    }
}

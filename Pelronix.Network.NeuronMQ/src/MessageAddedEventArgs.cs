using System;

namespace Pelronix.Network.NeuronMQ
{
    /// <summary>
    /// Provides data for the MessageAdded event.
    /// </summary>
    public class MessageAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageAddedEventArgs"/> class.
        /// </summary>
        /// <param name="direction">The direction of the added message.</param>
        public MessageAddedEventArgs(MessageDirection direction)
        {
            Direction = direction;
        }

        /// <summary>
        /// The direction of the added message
        /// </summary>
        public MessageDirection Direction { get; }
    }
}

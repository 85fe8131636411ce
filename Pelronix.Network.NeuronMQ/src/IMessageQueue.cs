using System;

namespace Pelronix.Network.NeuronMQ
{
    public enum MessageDirection { Incoming, Outgoing }

    public interface IMessageQueue
    {

        /// <summary>
        /// Occurs when a new message is added to the queue.
        /// </summary>
        event EventHandler<MessageAddedEventArgs> MessageAdded;
        /// <summary>
        /// Adds a message to the queue.
        /// </summary>
        /// <param name="message">The message to add</param>
        /// <param name="direction">The direction the message is added to</param>
        void Add(Message message, MessageDirection direction);
        /// <summary>
        /// Gets the first message of the queue.
        /// </summary>
        /// <param name="direction">The direction the message is added to</param>
        /// <returns>A <see cref="Message"/>, or null if the queue is empty.</returns>
        Message GetFirst(MessageDirection direction);
        /// <summary>
        /// Deletes the first messages of the queue.
        /// </summary>
        /// <param name="direction">The direction the message is added to</param>
        void RemoveFirst(MessageDirection direction);
        /// <summary>
        /// Gets the first message addressed to a specific destination.
        /// </summary>
        /// <param name="to">The destination of the message.</param>
        /// <param name="direction">The direction the message is added to</param>
        /// <returns>A <see cref="Message"/>, or null if the is no message with the specified destination</returns>
        Message GetFirstTo(string to, MessageDirection direction);
        /// <summary>
        /// Deletes the first message addressed to a destination.
        /// </summary>
        /// <param name="to">the destination of the message.</param>
        /// <param name="direction">The direction the message is added to</param>
        void RemoveFirstTo(string to, MessageDirection direction);
        /// <summary>
        /// Gets the first message received from a specific sender.
        /// </summary>
        /// <param name="from">the source of the message.</param>
        /// <param name="direction">The direction the message is added to</param>
        /// <returns>A <see cref="Message"/>, or null if the is no message with the specified sender</returns>
        Message GetFirstFrom(string from, MessageDirection direction);
    }
}

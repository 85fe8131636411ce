/*
 * Carries one queued message: the recipient and sender names, an opaque byte payload, and a
 * creation time that defaults to the local clock when the object is constructed. The broker fills
 * in an empty To or From.
 */
using System;

namespace Pelronix.Network.NeuronMQ
{
    public class Message
    {
        public Message()
        {
        }

        public Message(string to, string from) : this(to, from, null)
        {
        }

        public Message(string to, string from, byte[] payload)
        {
            To = to;
            From = from;
            Payload = payload;
        }

        public string To { get; set; }
        public string From { get; set; }
        public byte[] Payload { get; set; }

        public DateTime CreationTime { get; set; } = DateTime.Now;
    }
}

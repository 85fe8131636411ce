/*
 * Decides when a node exchanges messages: once started, an implementation raises
 * PerformMessagesExchange to trigger a run.
 */
using System;

namespace Pelronix.Network.NeuronMQ.Node
{
    public interface IMessagesExchangePolitic
    {
        event EventHandler PerformMessagesExchange;
        void Start();
    }
}

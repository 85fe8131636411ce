/*
 * Contract for a source that exposes a transport and its connected state, with a change event.
 */
using System;

namespace Pelronix.Tests.Pult
{
    public interface IPultMonitor
    {
        event EventHandler IsConnectedChanged;
        IDataTransport Transport { get; }
        bool IsConnected { get; }
    }
}

/*
 * A disposable device that exposes its data transport and reports loss of connection through
 * Disconnected.
 */
using System;

namespace Pelronix.Tests.Pult
{
    public interface IPult : IDisposable
    {
        event EventHandler<DisconnectedEventArgs> Disconnected;

        IDataTransport Transport { get; }
    }
}

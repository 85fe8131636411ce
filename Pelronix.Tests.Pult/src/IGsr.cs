/*
 * Contract for a startable pult that exposes an unsigned GSR reading and raises an event when it
 * changes.
 */
using System;
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
    public interface IGsr : IPult, IStartStop
    {
        event EventHandler<GsrValueChangedEventArgs> GsrValueChanged;

        uint GsrValue { get; }
    }
}

/*
 * Contract for a startable pult that exposes an int array of resistor values and raises an event
 * when they change.
 */
using System;
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
    public interface IResistors : IPult, IStartStop
    {
        event EventHandler<ResistorsValueChangedEventArgs> ResistorsValuesChanged;

        int[] ResistorsValues { get; }
    }
}

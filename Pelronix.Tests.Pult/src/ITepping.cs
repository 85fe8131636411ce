/*
 * Contract for a startable pult that exposes a boolean tepping state and its change event.
 */
using System;
namespace Pelronix.Tests.Pult
{
    public interface ITepping : IPult, IStartStop
    {
        event EventHandler<TeppingChangedEventArgs> TeppingValueChanged;

        bool TeppingValue { get; }

    }
}

/*
 * Contract for a startable tremor pult: a 2D Point position and two boolean states, silo and
 * tepping, each with its own change event, plus a TremorChanged event.
 */
using System;
using System.Windows;
namespace Pelronix.Tests.Pult
{
    public interface ITremor : IPult, IStartStop
    {
        event EventHandler<TremorChangedEventArgs> TremorChanged;

        event EventHandler<TremorPositionChangedEventArgs> TremorPositionChanged;

        event EventHandler<TeppingChangedEventArgs> TeppingChanged;

        event EventHandler<InSiloChangedEventArgs> InSiloChanged;

        Point TremorPosition { get; }

        bool InSilo { get; }

        bool Tepping { get; }

    }
}

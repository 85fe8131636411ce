/*
 * Contract for a startable pult that reports button presses through an event.
 */
using System;
namespace Pelronix.Tests.Pult
{
    public interface IButtons : IPult, IStartStop
    {
        event EventHandler<ButtonPressedEventArgs> ButtonPressed;

        bool ResetTimerOnButtonPress { get; set; }
    }
}

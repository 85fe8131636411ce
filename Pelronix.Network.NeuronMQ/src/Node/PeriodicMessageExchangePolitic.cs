/*
 * Triggers message exchange from a System.Timers.Timer that, once started, fires every poll period
 * on pool threads; Force raises the same event on demand.
 */
using System;
using System.Timers;

namespace Pelronix.Network.NeuronMQ.Node
{
    public class PeriodicMessageExchangePolitic : IMessagesExchangePolitic
    {
        private System.Timers.Timer _pollTimer = new Timer();
        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodicMessageExchangePolitic"/> class.
        /// </summary>
        /// <param name="pollPeriod">The polling period</param>
        public PeriodicMessageExchangePolitic(TimeSpan pollPeriod)
        {
            // Interval is in milliseconds, so 30 seconds becomes 30000; the Timer throws
            // ArgumentException for a zero or negative interval.
            _pollTimer.Interval = pollPeriod.TotalMilliseconds;
            _pollTimer.Elapsed += (o, e) => Force();
        }

        public bool IsRunning => _pollTimer.Enabled;

        public event EventHandler PerformMessagesExchange;

        public void Start()
        {
            _pollTimer.Start();
        }

        public void Stop()
        {
            _pollTimer.Stop();
        }

        public void Force()
        {
            try
            {
                // Exceptions thrown by handlers are discarded, so a failing subscriber does not
                // surface on the timer thread.
                PerformMessagesExchange?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception) { }
        }
    }
}

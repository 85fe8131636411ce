// Stand-in for the master's proxy of one test workplace, and for the workplace behind it (stubs/NetworkLocal).
// It contacts nothing: a started test ends after a short while with the results of that test (its type and
// times, no values), a break drops the pending test, and the workplace reports its own activation key as
// absent. Events are raised through the SynchronizationContext of the thread that built the proxy (under WPF,
// the dispatcher).
using System;
using System.ComponentModel;
using System.Threading;
using Pelronix.Tests;

namespace Pelronix.Network.Local.Master
{
    public class UpdkClientProxy : INotifyPropertyChanged
    {
        static readonly TimeSpan TestDuration = TimeSpan.FromSeconds(2);

        readonly SynchronizationContext _syncContext;
        readonly object _syncRoot = new object();
        Timer _timer;
        TestResults _pendingResults;

        public UpdkClientProxy(string title, string address)
        {
            Title = title;
            Address = address;

            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the workplace has finished the started test.
        /// </summary>
        public event EventHandler<TestResults> TestComplete;

        public string Title { get; }

        public string Address { get; }

        /// <summary>
        /// The workplace's state: its activation key is not connected.
        /// </summary>
        public ErrorFlags Errors { get; } = ErrorFlags.ActivationKeyNotConnected;

        /// <summary>
        /// Starts <paramref name="test"/> on the workplace; a test still pending there is dropped.
        /// </summary>
        public void StartTest(TestType test, TestParameter[] parameters)
        {
            var results = new TestResults(test) { BeginTime = DateTime.Now };

            lock (_syncRoot)
            {
                stopTimer();
                _pendingResults = results;
                _timer = new Timer(_ => _syncContext.Post(__ => onTestComplete(results), null), null, TestDuration, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Stops the pending test; it sends no results.
        /// </summary>
        public void BreakTest()
        {
            lock (_syncRoot)
            {
                stopTimer();
                _pendingResults = null;
            }
        }

        /// <summary>
        /// Shows the welcome screen on the workplace; the stand-in has no screen.
        /// </summary>
        public void ShowWelcome()
        {
        }

        void onTestComplete(TestResults results)
        {
            lock (_syncRoot)
            {
                if (_pendingResults != results) return;

                stopTimer();
                _pendingResults = null;
            }

            results.EndTime = DateTime.Now;
            TestComplete?.Invoke(this, results);
        }

        void stopTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}

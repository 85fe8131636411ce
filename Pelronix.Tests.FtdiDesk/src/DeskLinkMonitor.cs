/*
 * Keeps a DeskLink connected by running a small state machine from a 500 ms timer. In Seek it
 * looks for the first attached device and posts the open to the captured SynchronizationContext.
 * In Poll it treats a whole period with no received messages as a lost link and reconnects.
 * Received messages only bump a counter, which each tick compares with the previous tick's value.
 * IsConnected mirrors the desk's own flag and raises its event on change. Ticks do nothing before
 * Start, after Stop or Dispose, or when no SynchronizationContext was current at construction.
 */
using System;
using System.Threading;
using System.Linq;

namespace Pelronix.Tests.FtdiDesk
{
    public class DeskLinkMonitor : IDisposable
    {
        private enum MonitorStates
        {
            Seek,       // поиск устройства
            Connecting, // подключение обнаруженного устройства
            Poll,       // мониторинг работоспособности устройства
            Disconnecting, // разрыв соединения
            Stop        // остановка
        }

        private const int POLL_PERIOD = 500; // ms

        private MonitorStates _state;
        private object _syncRoot = new object();
        private SynchronizationContext _syncContext;
        private Timer _timer;

        /// <summary>
        /// -1 never equals the counter, so the first Poll tick after a (re)connect cannot report a
        /// lost link.
        /// </summary>
        private volatile int _prevMessageCounter = -1;
        private volatile int _messageCounter;

        private bool _isConnected;

        public DeskLinkMonitor(DeskLink deskLink)
        {
            Desk = deskLink;
            Desk.IsConnectedChanged += onDeskIsConnectedChanged;
            Desk.MessageReceived += onDeskMessageReceived;

            // The timer is created disarmed; switchState(Seek) arms it.
            _timer = new Timer(onTimerTick, null, Timeout.Infinite, POLL_PERIOD);
            // Connect and reconnect work is posted to this context instead of running on the timer
            // thread.
            _syncContext = SynchronizationContext.Current;
        }

        public event EventHandler IsConnectedChanged;

        public DeskLink Desk { get; }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (value != _isConnected)
                {
                    _isConnected = value;
                    IsConnectedChanged?.Invoke(this, EventArgs.Empty);
                }

            }
        }

        public void Start()
        {
            if (!IsConnected)
                switchState(MonitorStates.Seek);
        }

        public void Stop()
        {
            switchState(MonitorStates.Disconnecting);
            Desk.Close();
            switchState(MonitorStates.Stop);
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                lock (_syncRoot)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _timer.Dispose();
                    _timer = null;
                    _syncContext = null;
                }
            }
        }

        /// <summary>
        /// Seek arms the timer and, when the desk is already connected, moves straight on to Poll
        /// through a recursive call. Poll resets both counters, and Stop disarms the timer.
        /// Connecting and Disconnecting only record the state, so ticks skip all work until the
        /// posted action moves the machine on.
        /// </summary>
        private void switchState(MonitorStates state)
        {
            lock (_syncRoot)
                _state = state;

            if (_state == MonitorStates.Seek)
            {
                _timer.Change(POLL_PERIOD, POLL_PERIOD);

                if (Desk.IsConnected)
                    switchState(MonitorStates.Poll);
            }
            else if ((_state == MonitorStates.Poll))
            {
                _messageCounter = 0;
                _prevMessageCounter = -1;
            }
            else if (_state == MonitorStates.Stop)
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void onDeskIsConnectedChanged(object sender, EventArgs e)
        {
            IsConnected = Desk.IsConnected;
        }

        private void onDeskMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            _messageCounter++;
        }

        private void onTimerTick(object stateInfo)
        {
            if (_syncContext == null || _timer == null || _state == MonitorStates.Stop)
                return;

            if (_state == MonitorStates.Seek)
            {
                var deskInfo = getFirstDesk();

                if (deskInfo != null)
                {
                    switchState(MonitorStates.Connecting);
                    _syncContext.Post(_ => connectDesk(deskInfo), null);
                }
            }
            else if (_state == MonitorStates.Poll)
            {
                // Example: a counter of 3 at one tick and still 3 at the next means no message
                // arrived for a whole period. The link is then dropped and seeking starts again.
                if (_messageCounter == _prevMessageCounter)
                {
                    switchState(MonitorStates.Disconnecting);
                    _syncContext.Post(_ =>
                    {
                        Stop();
                        switchState(MonitorStates.Seek);
                    }, null);
                }

                _prevMessageCounter = _messageCounter;
            }

        }

        private void connectDesk(FtdiInfo info)
        {
            if (info == null)
                return;

            try
            {
                Desk.Open(info);
                switchState(MonitorStates.Poll);
            }
            catch (Exception)
            {
                // A failed open is undone and the state returns to Seek, so the next tick retries.
                Desk.Close();
                switchState(MonitorStates.Seek);
            }
        }

        private FtdiInfo getFirstDesk()
        {
            // Enumeration errors count as no device, so Seek simply tries again on the next tick.
            try
            {
                return DeskLink.GetDevices().FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

}

/*
 * Polls for the device on a background-priority DispatcherTimer and keeps an open transport while
 * the device answers. Each tick creates and opens a transport if none is held, checks it with
 * UsbDevice.GetDeviceInfo, and closes it on a null answer or any exception. The transport is then
 * stored only if it is still open. Assigning Transport recomputes IsConnected, which raises
 * IsConnectedChanged when the value changes.
 */
using System;
using System.Windows.Threading;

namespace Pelronix.Tests.Pult {
    [Obsolete]
    public class PultMonitor : IPultMonitor {
        private IDataTransport _transport;
        private bool _isConnected;
        private DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.Background);

        /// <summary>
        /// Read only by Run, so a new value takes effect at the next Run.
        /// </summary>
        public TimeSpan PollPeriod { get; set; } = TimeSpan.FromSeconds(3);

        public PultMonitor() {
            _timer.Tick += onTimerTick;
        }

        public IDataTransport Transport {
            get { return _transport; }
            private set {
                _transport = value;
                IsConnected = _transport != null && _transport.IsOpen;
            }
        }

        public event EventHandler IsConnectedChanged;

        public bool IsConnected {
            get { return _isConnected; }
            private set {
                if (value != _isConnected) {
                    _isConnected = value;
                    IsConnectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mirrors the timer's state, so it is true from Run until Stop.
        /// </summary>
        public bool IsRunning { get { return _timer.IsEnabled; } }

        public void Run() {
            _timer.Interval = PollPeriod; 
            _timer.Start();
        }

        public void Stop() {
            _timer.IsEnabled = false;
        }

        private void onTimerTick(object sender, EventArgs e) {
            IDataTransport transport = Transport;
            try {
                if (transport == null) {
                    transport = new NcomUsbPipeTransport(UsbConnection.CreateUpdkConnection());
                    transport.Open();
                }

                // This check also runs for a transport kept from an earlier tick, so a device that
                // stops answering is dropped on the next poll.
                if (UsbDevice.GetDeviceInfo(transport) == null) {
                    transport.Close();
                }
            }
            catch (Exception) {
                transport.Close();
            }
            finally {
                // Clearing the property when the transport is closed lets the next tick build a
                // fresh one.
                Transport = transport.IsOpen ? transport : null;
            }
        }
    }
}

/*
 * Turns attach and detach notifications from a UsbDeviceMonitor into an open transport. When the
 * monitor reports the device present, a NcomUsbPipeTransport is created and opened on the first
 * matching device. When the monitor reports it gone, the transport is closed and dropped.
 * IsConnected mirrors whether a transport is held and raises IsConnectedChanged only on real
 * changes.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class NcomUsbTransportMonitor : IDisposable {
        private UsbDeviceMonitor _usbMonitor;
        private IDataTransport _transport;
        private bool _isConnected;

        public NcomUsbTransportMonitor(UsbConnection connection) 
            : this(connection.Vid, connection.Pid) {
        }

        public NcomUsbTransportMonitor(string vid, string pid) {
            _usbMonitor = new UsbDeviceMonitor(vid, pid);
            _usbMonitor.IsConnectedChanged += onUsbMonitorIsConnectedChanged;
        }

        /// <summary>
        /// The handler is unhooked before the monitor is disposed, so a late notification cannot
        /// touch a transport that is being released.
        /// </summary>
        public void Dispose() {
            if (_usbMonitor != null) {
                _usbMonitor.IsConnectedChanged -= onUsbMonitorIsConnectedChanged;
                _usbMonitor.Dispose();
                _usbMonitor = null;
            }
            if (_transport != null) {
                _transport.Dispose();
                _transport = null;
            }
        }

        public event EventHandler IsConnectedChanged;

        /// <summary>
        /// The setter is public, so outside code can change the value too; the event fires only
        /// when the value actually differs.
        /// </summary>
        public bool IsConnected {
            get { return _isConnected; }
            set {
                if (value != _isConnected) {
                    _isConnected = value;
                    IsConnectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Null while no device is connected or when opening the device failed.
        /// </summary>
        public IDataTransport GetTransport() {
            return _transport;
        }

        public void Start() {
            _usbMonitor.Start(1000);
        }

        private void onUsbMonitorIsConnectedChanged(object sender, EventArgs e) {
            if (_usbMonitor.IsConnected) {
                _transport = createTransport(_usbMonitor.Connection);
            } 
            else {
                if (_transport != null) {
                    _transport.Close();
                    _transport = null;
                }
            }

            // Derived from the transport rather than the monitor, so a device that is attached but
            // could not be opened reports false.
            IsConnected = _transport != null;
        }

        /// <summary>
        /// Any exception from construction or Open is swallowed: a partly opened transport is
        /// closed and null is returned.
        /// </summary>
        private static IDataTransport createTransport(string connectionVidPid) {
            IDataTransport transport = null;
            try {
                transport = new NcomUsbPipeTransport(connectionVidPid);
                transport.Open(0);
            }
            catch (Exception) {
                if (transport != null) {
                    transport.Close();
                    transport = null;
                }
            }
            return transport;
        }
    }
}

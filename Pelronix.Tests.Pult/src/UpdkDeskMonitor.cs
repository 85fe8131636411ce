/*
 * Combines an FTDI desk link and an NCOM USB device into one connection state. Both monitors
 * report to a single handler, which recomputes DeskType, preferring FTDI over NCOM, and sets
 * IsConnected; that property raises IsConnectedChanged only when its value flips. Nothing is
 * detected until Start starts both monitors. GetTransport applies the same FTDI-first priority to
 * hand out a live transport, or null. Dispose unsubscribes the handler and then disposes the
 * proxy, monitor, link and USB monitor.
 */
using System;
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
  public class UpdkDeskMonitor : IDisposable
    {
        private DeskLink _ftdiLink;

        private DeskLinkMonitor _ftdiMonitor;

        private FtdiDeskProxy _ftdiProxy;
        private NcomUsbTransportMonitor _usbMonitor;

        private bool _disposed;
        private bool _isConnected;

        public UpdkDeskMonitor()
        {
            _ftdiLink = new DeskLink();
            _ftdiProxy = new FtdiDeskProxy(_ftdiLink);
            _ftdiMonitor = new DeskLinkMonitor(_ftdiLink);
            _ftdiMonitor.IsConnectedChanged += onIsConnectedChanged;
           
            _usbMonitor = new NcomUsbTransportMonitor(UsbConnection.CreateUpdkConnection());
            _usbMonitor.IsConnectedChanged += onIsConnectedChanged;
        }
        public event EventHandler IsConnectedChanged;

        public UpdkDeskType DeskType { get; private set; }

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
        public void Dispose()
        {
            if (!_disposed)
            {
                _ftdiMonitor.IsConnectedChanged -= onIsConnectedChanged;
                _usbMonitor.IsConnectedChanged -= onIsConnectedChanged;

                // The proxy and the FTDI monitor were both built on _ftdiLink and are disposed
                // before it.
                _ftdiProxy.Dispose();
                _ftdiMonitor.Dispose();
                _ftdiLink.Dispose();
                _usbMonitor.Dispose();

                _disposed = true;
            }
        }
        public void Start()
        {
            _ftdiMonitor.Start();
            _usbMonitor.Start();
        }
        public IDataTransport GetTransport()
        {
            // This reads the live link state with the same priority as onIsConnectedChanged.
            if (_ftdiLink.IsConnected)
                return _ftdiProxy;
            if (_usbMonitor.IsConnected)
                return _usbMonitor.GetTransport();
            return null;
        }
        public DeskLink GetFtdiUsbDevice()
        {
            if (!_ftdiLink.IsConnected)
                return null;
            return _ftdiLink;
        }

        public IDataTransport GetNcomUsbDevice()
        {
            if (!_usbMonitor.IsConnected)
                return null;
            return _usbMonitor.GetTransport();
        }
        /// <summary>
        /// Either monitor can call this handler; it rechecks both sources instead of the sender.
        /// For example, if both are connected and FTDI drops, DeskType becomes NcomUsb while
        /// IsConnected stays true.
        /// </summary>
        private void onIsConnectedChanged(object sender, EventArgs e)
        {
            if (_ftdiLink.IsConnected)
                DeskType = UpdkDeskType.FtdiUsb;
            
            else if (_usbMonitor.IsConnected)
                DeskType = UpdkDeskType.NcomUsb;
            
            else
                DeskType = UpdkDeskType.None;
            // DeskType can change without IsConnectedChanged firing, as when switching between
            // FTDI and NCOM while staying connected.
            IsConnected = _ftdiLink.IsConnected || _usbMonitor.IsConnected;
        }
    }
}

/*
 * Polls a pult through its transport on a WPF DispatcherTimer. Each tick sends GETDATA, reads the
 * reply into the inherited Buffer and passes every packet whose first byte is 1 to the subclass
 * through HandlePacket. Start and Stop switch the timer and IsRunning together. The protected
 * Start overload stops the current mode, sends the new command and restarts polling. Errors are
 * reported through Disconnected instead of being thrown, and errors during a read also close the
 * transport.
 */
using System;
using System.IO;
using System.Windows.Threading;
using Pelronix.Wpf;

namespace Pelronix.Tests.Pult {
    public abstract class PultBase : UsbDevice, IPult, IStartStop {
        /// <summary>
        /// The timer ticks on the dispatcher of the thread that created the pult, so HandlePacket
        /// runs on that thread too.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.Render);

        /// <summary>
        /// Stride used to walk the read buffer; it must match the size of the packets the device
        /// sends.
        /// </summary>
        protected const int DataPacketSize = 0x8;

        private bool _disposedValue;

        public event EventHandler<DisconnectedEventArgs> Disconnected;

        public TimeSpan UpdateInterval { get; set; } = TimeSpan.FromMilliseconds(100);

        public PultBase(IDataTransport transport) : base(transport) {
            Check.NotNull(transport, "transport");
        }

        /// <summary>
        /// The finalizer skips Stop and only drops the transport.
        /// </summary>
        ~PultBase() {
            Dispose(false);
        }

        public bool IsRunning { get; protected set; }

        public virtual void Start() {
            try {
                // Both checks throw inside the try, so a second Start or a closed transport is
                // reported through Disconnected instead of as an exception.
                Check.OperationRequirements(!IsRunning, ExceptionsMessages.AlreadyRunning);
                Check.OperationRequirements(Transport.IsOpen, ExceptionsMessages.TransportClosed);

                runDataUpdate();
            }
            catch (Exception) {
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.DeviceNotWorking,
                    Exception = new PultException("Ошибка пульта"),
                } );

            }
        }

        public virtual void Stop() {
            try {
                // STOP is sent only while the transport is open; polling stops in either case.
                if (Transport != null && Transport.IsOpen)
                    WriteCommand(OpCodes.PULT_STOP, 0);
                stopDataUpdate();
            }
            catch (Exception) {
                // The timer is stopped even when sending STOP fails.
                stopDataUpdate();
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.DeviceNotWorking,
                    Exception = new PultException("Ошибка пульта"),
                } );
            }
        }

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// This check is outside the try, so a closed transport throws InvalidOperationException
        /// here, unlike in the public Start.
        /// </summary>
        protected void Start(byte command, ushort parameter) {
            Check.OperationRequirements(Transport.IsOpen, ExceptionsMessages.TransportClosed);

            try {
                // Stop clears IsRunning, and runDataUpdate sets it again once the new command has
                // been written.
                Stop();
                WriteCommand(command, parameter);
                runDataUpdate();
            }
            catch (Exception) {
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.DeviceNotWorking,
                    Exception = new PultException("Ошибка пульта"),
                } );
            }
        }

        protected virtual void Dispose(bool disposing) {
            if (!_disposedValue) {
                // Stop runs only on an explicit Dispose; the transport is dropped on both paths.
                if (disposing && IsRunning) {
                    Stop();
                }
                Transport = null;
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Called once per packet with the offset of its header byte in Buffer; the packet covers
        /// DataPacketSize bytes from that offset.
        /// </summary>
        protected abstract void HandlePacket(int index);

        private void runDataUpdate() {
            _timer.Interval = UpdateInterval;
            _timer.IsEnabled = true;
            // The handler is attached on each start and detached in stopDataUpdate, so there is
            // one subscription for each start and stop pair.
            _timer.Tick += updateTestData;
            _timer.Start();
            IsRunning = true;
        }

        private void stopDataUpdate() {
            _timer.IsEnabled = false;
            _timer.Stop();
            _timer.Tick -= updateTestData;
            IsRunning = false;
        }

        private void updateTestData(object sender, EventArgs e) {
            // Ticks still queued after Stop, or after the transport has closed, do nothing.
            if (!Transport.IsOpen || !IsRunning)
                return;

            try {
                // read & process until have packets
                WriteCommand(OpCodes.PULT_GETDATA, 0);
                // Read may return fewer bytes than the buffer holds, and only offsets below size
                // are visited. For example, a 20-byte reply gives offsets 0, 8 and 16.
                int size = Transport.Read(Buffer, Buffer.Length);
                for (int i = 0; i < size; i += DataPacketSize) {
                    if (Buffer[i] != 0x1)
                        continue;     // bad header, skip this packet

                    HandlePacket(i);
                }
                
            }
            catch (UnauthorizedAccessException ex) {
                // A denied access is reported as DevideNotConnected. The transport is closed, so
                // later ticks return early while IsRunning stays true.
                AppLog.Current.Error(ex.ToString());
                Transport.Close();
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.DevideNotConnected,
                    Exception = ex,
                } );
            }
            catch (IOException ex) {
                // I/O failures, such as the IOException FtdiDeskProxy throws when its desk is
                // disconnected, are reported as DeviceNotWorking.
                AppLog.Current.Error(ex.ToString());
                Transport.Close();
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.DeviceNotWorking,
                    Exception = ex,
                } );
            }
            catch (Exception ex) {
                // Any other exception is logged and reported with ExceptionsCode.None.
                AppLog.Current.Error(ex.ToString());
                Transport.Close();
                Disconnected?.Invoke(this, new DisconnectedEventArgs() {
                    ExceptionCode = ExceptionsCode.None,
                    Exception = ex,
                } );
            }
        }

        /// <summary>
        /// Only the two codes this base class sends itself; subclasses pass their own codes to
        /// Start.
        /// </summary>
        private static class OpCodes {
            public const byte PULT_STOP = 0;
            public const byte PULT_GETDATA = 1;
        }
    }
}

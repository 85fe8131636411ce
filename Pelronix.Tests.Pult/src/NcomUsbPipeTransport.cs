/*
 * Byte transport over a USB endpoint that holds two asynchronous FileStreams on the same device
 * path, one opened for writing and one for reading. Open picks a device from NcomUsbPipe's
 * filtered list, Read and Write go straight to the matching stream, and Close or Dispose release
 * both. One lock guards every member that touches the streams. As a result, a blocking Read also
 * holds up a concurrent Write until the Read returns.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace Pelronix.Tests.Pult {
    public class NcomUsbPipeTransport : IDataTransport {
        private readonly object _syncRoot = new object();
        private readonly string _connectionVidPid;
        private FileStream _readStream;
        private FileStream _writeStream;
        /// <summary>
        /// Volatile so IsOpen can be read without taking the lock.
        /// </summary>
        private volatile bool _isOpen;

        public NcomUsbPipeTransport(UsbConnection connection) : this(connection.VidPid) { }

        public NcomUsbPipeTransport(string vidPid) {
            _connectionVidPid = vidPid;
        }

        public bool IsOpen { get { return _isOpen; } }

        /// <summary>
        /// instance is a zero-based index into the matching devices, in enumeration order. Open
        /// fails with NotConnected when fewer devices match, and with AlreadyOpen when it is called
        /// twice without Close.
        /// </summary>
        public void Open(int instance = 0) {
            lock (_syncRoot) {
                Check.OperationRequirements(!IsOpen, ExceptionsMessages.AlreadyOpen);

                var devices = NcomUsbPipe.GetConnectedDevices(_connectionVidPid).ToList();
                Check.OperationRequirements(instance < devices.Count, ExceptionsMessages.NotConnected);

                // The write handle is opened before the read handle, and _isOpen becomes true only
                // after both succeed.
                _writeStream = createStream(devices[instance], NcomUsbPipe.AccessType.Write);
                _readStream = createStream(devices[instance], NcomUsbPipe.AccessType.Read);
                _isOpen = true;
            }
        }

        public void Close() {
            lock (_syncRoot) {
                // Each stream is nulled after disposal, so calling Close again, or before Open,
                // only clears the flag.
                if (_readStream != null) {
                    _readStream.Dispose();
                    _readStream = null;
                }
                if (_writeStream != null)
                    try {
                        _writeStream.Dispose();
                    }
                    catch (Exception) {
                    }
                    finally {
                        _writeStream = null;
                    }
                _isOpen = false;
            }
        }

        /// <summary>
        /// Returns the count the stream reports, which can be less than size; size must not exceed
        /// data.Length.
        /// </summary>
        public int Read(byte[] data, int size) {
            lock (_syncRoot) {
                Check.NotNull(data, "data");
                Check.ValueRequirements(data.Length >= size, "data");
                Check.OperationRequirements(IsOpen, ExceptionsMessages.TransportClosed);
                return _readStream.Read(data, 0, size);
            }
        }

        public void Write(byte[] data, int size) {
            lock (_syncRoot) {
                Check.NotNull(data, "data");
                Check.ValueRequirements(data.Length >= size, "data");
                Check.OperationRequirements(IsOpen, ExceptionsMessages.TransportClosed);
                _writeStream.Write(data, 0, size);
                // Flushing inside the lock sends the bytes to the device before another caller can
                // write, so they do not wait in the 1024-byte buffer.
                _writeStream.Flush();
            }
        }

        public void Dispose() {
            Close();
        }

        /// <summary>
        /// Throws FailedToOpenDevice when CreateFile returns an invalid handle, for example when
        /// another exclusive handle already holds the endpoint.
        /// </summary>
        private FileStream createStream(NcomUsbPipe.Descriptor descriptor, NcomUsbPipe.AccessType access) {
            SafeFileHandle hnd = NcomUsbPipe.OpenDevice(descriptor, access);
            Check.OperationRequirements(!hnd.IsInvalid, ExceptionsMessages.FailedToOpenDevice);

            // isAsync must be true because the handle was opened with the overlapped flag.
            return new FileStream(hnd, access == NcomUsbPipe.AccessType.Write ? FileAccess.Write : FileAccess.Read, bufferSize: 1024, isAsync: true);
        }

    }
}

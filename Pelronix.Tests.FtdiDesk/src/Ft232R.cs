/*
 * Wraps the FTD2XX driver for FT232R chips through P/Invoke. Static members enumerate attached
 * devices, open each free one briefly to read its EEPROM strings into an FtdiInfo, and reprogram
 * those strings. They share four static string buffers that are cleared before every EEPROM call,
 * so they must not run on several threads at once. An instance opens one device by index and
 * configures it as an 8-bit, one-stop-bit UART using the BaudRate, Parity and timeouts set
 * beforehand. It then offers raw Read, Write and queue-size calls until Close or Dispose releases
 * the handle. Every driver status other than FT_OK becomes an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Pelronix.Tests.FtdiDesk
{
    public class Ft232R : IDisposable
    {
        private const int SERIAL_NUMBER_LENGTH = 16;
        private const int MANUFACTURER_LENGTH = 64;
        private const int DESCRIPTION_LENGTH = 64;
        /// <summary>
        /// The value Open passes to FT_SetLatencyTimer.
        /// </summary>
        private const int LATENCY_MIN = 5;

        /// <summary>
        /// Shared by eepromRead, createFtdiInfo and Program: the driver writes EEPROM strings into
        /// these fixed-size buffers, and Program fills them before writing, so their lengths cap
        /// each string.
        /// </summary>
        private static byte[] _bufferManufacturer = new byte[MANUFACTURER_LENGTH];
        private static byte[] _bufferManufacturerId = new byte[MANUFACTURER_LENGTH];
        private static byte[] _bufferSerialNumber = new byte[SERIAL_NUMBER_LENGTH];
        private static byte[] _bufferDescription = new byte[DESCRIPTION_LENGTH];

        [DllImport("FTD2XX.dll")]
        private static extern FT_STATUS FT_CreateDeviceInfoList(ref uint lpdwNumDevs);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_GetDeviceInfoList(void* pDest, ref uint lpdwNumDevs);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_Open(uint deviceIndex, ref void* ftHandle);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_Close(void* ftHandle);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_EEPROM_Read(void* ftHandle, void* eepromData, uint eepromDataSize, byte* Manufacturer, byte* ManufacturerId, byte* Description, byte* SerialNumber);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_EEPROM_Program(void* ftHandle, void* eepromData, uint eepromDataSize, byte* Manufacturer, byte* ManufacturerId, byte* Description, byte* SerialNumber);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_GetComPortNumber(void* ftHandle, ref Int32 portNumber);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_SetLatencyTimer(void* ftHandle, byte timer);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_SetBaudRate(void* ftHandle, uint baudRate);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_SetDataCharacteristics(void* ftHandle, byte wordLength, byte stopBits, byte parity);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_SetTimeouts(void* ftHandle, uint readTimeout, uint writeTimeout);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_SetDtr(void* ftHandle);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_Read(void* ftHandle, byte* buffer, uint bytesToRead, ref uint bytesReturned);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_Write(void* ftHandle, byte* lpBuffer, uint bytesToWrite, ref uint bytesWritten);

        [DllImport("FTD2XX.dll")]
        private unsafe static extern FT_STATUS FT_GetQueueStatus(void* ftHandle, ref uint bytesToRead);

        public enum UartParity
        {
            None = 0,
            Odd = 1,
            Even = 2
        }

        /// <summary>
        /// Null means closed; IsOpen, Read, Write, GetBytesToRead and Dispose all test it.
        /// </summary>
        private unsafe void* _ftHandle = null;


        /// <summary>
        /// These settings are read only by Open, so changes made after Open take effect only when
        /// the device is reopened.
        /// </summary>
        public uint BaudRate { get; set; } = 115200;
        public uint ReadTimeout { get; set; } = 0;
        public uint WriteTimeout { get; set; } = 50;
        public UartParity Parity { get; set; } = UartParity.None;

        public unsafe bool IsOpen { get { return _ftHandle != null; } }

        public unsafe void Open(FtdiInfo info)
        {
            if (info == null) { throw new ArgumentNullException("deviceInfo"); }
            // Already open: returns without applying any changed settings.
            if (_ftHandle != null) { return; }

            // Each step must succeed before the next runs. If a step after FT_Open throws,
            // _ftHandle stays set, so IsOpen is true and Close is needed to release the device.
            var status = FT_Open(info.DeviceIndex, ref _ftHandle);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Open failed", status);
            }
            status = FT_SetLatencyTimer(_ftHandle, LATENCY_MIN);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Set latency failed", status);
            }
            status = FT_SetBaudRate(_ftHandle, BaudRate);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Set baud rate failed", status);
            }
            // Parity is cast straight to the driver's byte, so the UartParity values must match
            // the driver's codes: 0 none, 1 odd, 2 even.
            status = FT_SetDataCharacteristics(_ftHandle, (byte)FT_WORD_LENGTH.FT_BITS_8, (byte)FT_STOP_BITS.FT_STOP_BITS_1, (byte)Parity);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Set data characteristics failed", status);
            }
            status = FT_SetTimeouts(_ftHandle, ReadTimeout, WriteTimeout);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Set timeouts failed", status);
            }
            status = FT_SetDtr(_ftHandle);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Set DTR failed", status);
            }
        }
        public void Close() { Dispose(); }

        /// <summary>
        /// Returns how many received bytes are waiting in the driver's queue, without reading them.
        /// </summary>
        public unsafe uint GetBytesToRead()
        {
            if (_ftHandle == null)
            {
                throw new InvalidOperationException("Device closed");
            }
            uint ret = 0;
            FT_STATUS status = FT_GetQueueStatus(_ftHandle, ref ret);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Get bytes to read failed", status);
            }
            return ret;
        }
        public unsafe uint Read(byte[] buffer, uint offset, uint count)
        {
            if (_ftHandle == null)
            {
                throw new InvalidOperationException("Device closed");
            }
            if (buffer == null) { throw new ArgumentNullException("buffer is null"); }
            // The requested range is checked before pinning; for example, offset 4 and count 8
            // need a buffer of at least 12 bytes.
            if ((offset + count) > buffer.Length) { throw new ArgumentOutOfRangeException("Wrong buffer size or offset"); }
            // A zero count returns early, which also avoids indexing buffer[offset] when offset
            // equals the buffer length.
            if (count == 0) { return 0; }

            fixed (byte* ptr = &buffer[offset])
            {
                uint ret = 0;
                // This is a single driver call, so the result can be fewer than count, including 0
                // when nothing arrives before ReadTimeout; callers must check it.
                FT_STATUS status = FT_Read(_ftHandle, ptr, count, ref ret);
                if (status != FT_STATUS.FT_OK)
                {
                    throwInvalidStatus("Data read failed", status);
                }
                return ret;
            }
        }
        public unsafe void Write(byte[] buffer, uint offset, uint count)
        {
            if (_ftHandle == null)
            {
                throw new InvalidOperationException("Device closed");
            }
            if (buffer == null) { throw new ArgumentNullException("buffer is null"); }
            if ((offset + count) > buffer.Length) { throw new ArgumentOutOfRangeException("Wrong buffer size or offset"); }

            uint written = 0;
            // FT_Write may accept only part of the data, so the loop re-pins at the next unwritten
            // byte. For count 10 with 6 written first, the next call starts at offset + 6 with 4
            // remaining.
            while (written != count)
            {
                fixed (byte* ptr = &buffer[offset + written])
                {
                    uint bytes = 0;
                    uint remaining = count - written;
                    FT_STATUS status = FT_Write(_ftHandle, ptr, remaining, ref bytes);
                    if (status != FT_STATUS.FT_OK)
                    {
                        throwInvalidStatus("Data write failed", status);
                    }
                    // A call that writes nothing within WriteTimeout ends the loop with a
                    // TimeoutException instead of retrying.
                    if (bytes == 0)
                    {
                        throw new TimeoutException("Data write timeout");
                    }
                    written += bytes;
                }
            }
        }
        public unsafe void Dispose()
        {
            if (_ftHandle != null)
            {
                // Closes only once; later calls find a null handle and do nothing.
                FT_Close(_ftHandle);
                _ftHandle = null;
            }
        }
        public static unsafe IEnumerable<FtdiInfo> GetDevices()
        {
            uint num = 0;
            var status = FT_CreateDeviceInfoList(ref num);
            if (status != FT_STATUS.FT_OK)
            {
                throwInvalidStatus("Failed to create device list", status);
            }
            // No devices: returns early, because the array below would be empty and data[0] would
            // throw.
            if (num == 0) { return Enumerable.Empty<FtdiInfo>(); }

            // With Pack = 1 and ANSI strings, each node takes 4 * 4 + 16 + 64 + 8 = 104 bytes, so
            // two devices need a 208-byte array.
            int structSize = Marshal.SizeOf(typeof(FT_DEVICE_LIST_INFO_NODE));
            Byte[] data = new Byte[structSize * num];
            fixed (void* ptr = &data[0])
            {
                // num is passed by reference, and the loop below uses whatever value this call
                // leaves in it.
                status = FT_GetDeviceInfoList(ptr, ref num);
                if (status != FT_STATUS.FT_OK)
                {
                    throwInvalidStatus("Failed to fill device list", status);
                }
                List<FtdiInfo> ret = new List<FtdiInfo>();
                for (uint i = 0; i < num; i++)
                {
                    var row = Marshal.PtrToStructure<FT_DEVICE_LIST_INFO_NODE>((IntPtr)((byte*)ptr + (structSize * i)));
                    // Bit 0 of Flags marks a device that is already open. Such devices are skipped
                    // because createFtdiInfo must open the device to read its EEPROM.
                    if (row.IsOpen)
                    {
                        continue;
                    }
                    // The list index i is the device index that FT_Open takes, so the returned
                    // FtdiInfo keeps it.
                    ret.Add(createFtdiInfo(i));
                }
                return ret;
            }
        }

        /// <summary>
        /// Rewrites only the manufacturer and description with DeskSerial's values; the
        /// manufacturer ID and serial number keep the values already held in info.
        /// </summary>
        public static void WriteDeskMarker(FtdiInfo info)
        {
            Program(info, DeskSerial.MANUFACTURER, null, null, DeskSerial.DESCRIPTION);
        }

        public unsafe static void Program(FtdiInfo info, string manufacturer = null, string manufacturerId = null, string serialNumber = null, string description = null)
        {
            FT_STATUS status = FT_STATUS.FT_OK;
            void* ftHandle = null;
            // Picks src, or srcAlt when src is null or empty, and copies its ASCII bytes into the
            // cleared buffer, cut to the buffer length. A 20-character serial number keeps only
            // its first 16 bytes. If both are null, GetBytes throws ArgumentNullException.
            Action<string, string, byte[]> fillFieldBuffer = (src, srcAlt, dst) =>
            {
                string value = !String.IsNullOrEmpty(src) ? src : srcAlt;
                byte[] valueBytes = Encoding.ASCII.GetBytes(value);
                int copyCount = Math.Min(valueBytes.Length, dst.Length);
                Array.Copy(valueBytes, dst, copyCount);
            };
            try
            {
                status = FT_Open(info.DeviceIndex, ref ftHandle);
                if (status != FT_STATUS.FT_OK)
                {
                    throwInvalidStatus("Failed to open device", status);
                }

                // Clearing first leaves zero padding after each shorter string.
                clearBuffers();

                fixed (byte* pManufacturer = _bufferManufacturer)
                fixed (byte* pManufacturerId = _bufferManufacturerId)
                fixed (byte* pSerialNumber = _bufferSerialNumber)
                fixed (byte* pDescription = _bufferDescription)
                {
                    fillFieldBuffer(manufacturer, info.Manufacturer, _bufferManufacturer);
                    fillFieldBuffer(manufacturerId, info.ManufacturerId, _bufferManufacturerId);
                    fillFieldBuffer(serialNumber, info.FtdiSerialNumber, _bufferSerialNumber);
                    fillFieldBuffer(description, info.Description, _bufferDescription);

                    // Copied to a local so its address can be taken for the call; the EEPROM
                    // settings written are the ones read when info was created.
                    var eeprom232r = info.Eeprom232r;
                    // The pointers follow the extern's parameter order, with description before
                    // serial number.
                    status = FT_EEPROM_Program(ftHandle, &eeprom232r, (uint)sizeof(FT_EEPROM_232R), pManufacturer, pManufacturerId, pDescription, pSerialNumber);
                    if (status != FT_STATUS.FT_OK)
                    {
                        throwInvalidStatus("Failed to program device", status);
                    }
                }
            }
            finally
            {
                // The handle is closed whether programming succeeded or threw.
                if (ftHandle != null)
                {
                    FT_Close(ftHandle);
                }
            }
        }

        private unsafe static FtdiInfo createFtdiInfo(uint deviceIndex)
        {
            FT_STATUS status = FT_STATUS.FT_OK;
            void* ftHandle = null;
            // The buffers are zero-padded by clearBuffers, so trimming trailing zero characters
            // leaves just the string the driver wrote.
            Func<byte[], string> getString = (buffer) =>
            {
                return Encoding.ASCII.GetString(buffer).TrimEnd('\0');
            };
            try
            {
                status = FT_Open(deviceIndex, ref ftHandle);
                if (status != FT_STATUS.FT_OK)
                {
                    throwInvalidStatus("Failed to open device", status);
                }
                FT_EEPROM_232R eeprom;
                status = eepromRead(ftHandle, out eeprom);
                if (status != FT_STATUS.FT_OK)
                {
                    throwInvalidStatus("Failed to read eeprom", status);
                }

                // The strings come from the static buffers that eepromRead has just filled.
                return new FtdiInfo(deviceIndex, eeprom)
                {
                    Vid = eeprom.common.VendorId,
                    Pid = eeprom.common.ProductId,
                    Manufacturer = getString(_bufferManufacturer),
                    ManufacturerId = getString(_bufferManufacturerId),
                    FtdiSerialNumber = getString(_bufferSerialNumber),
                    Description = getString(_bufferDescription)
                };
            }
            finally
            {
                if (ftHandle != null)
                {
                    FT_Close(ftHandle);
                }
            }
        }
        private unsafe static FT_STATUS eepromRead(void* ftHandle, out FT_EEPROM_232R eeprom232R)
        {
            clearBuffers();
            fixed (byte* pManufacturer = _bufferManufacturer)
            fixed (byte* pManufacturerId = _bufferManufacturerId)
            fixed (byte* pSerialNumber = _bufferSerialNumber)
            fixed (byte* pDescription = _bufferDescription)
            {
                var eepromData = new FT_EEPROM_232R();
                // The header's device type is set before the read to match the FT_EEPROM_232R
                // structure and size passed with it.
                eepromData.common.deviceType = FT_DEVICE.FT_232R;
                uint size = (uint)sizeof(FT_EEPROM_232R);
                var status = FT_EEPROM_Read(ftHandle, &eepromData, size, pManufacturer, pManufacturerId, pDescription, pSerialNumber);
                // The structure is copied out even when the status is not FT_OK; callers decide
                // what to do from the returned status.
                eeprom232R = eepromData;
                return status;
            }
        }
        private static void clearBuffers()
        {
            Action<byte[]> clear = (buffer) =>
            {
                Array.Clear(buffer, 0, buffer.Length);
            };
            clear(_bufferManufacturer);
            clear(_bufferManufacturerId);
            clear(_bufferSerialNumber);
            clear(_bufferDescription);
        }

        private static void throwInvalidStatus(string message, FT_STATUS status)
        {
            // For example, "Open failed" with FT_DEVICE_NOT_FOUND gives "Open failed. FTDI:
            // FT_DEVICE_NOT_FOUND".
            message += ". FTDI: " + status.ToString();
            throw new InvalidOperationException(message);
        }

        internal enum FT_DEVICE : UInt32
        {
            FT_232BM = 0,
            FT_232AM = 1,
            FT_100AX = 2,
            FT_UNKNOWN = 3,
            FT_2232C = 4,
            FT_232R = 5,
            FT_2232H = 6,
            FT_4232H = 7,
            FT_232H = 8,
            FT_X_SERIES = 9
        }

        /// <summary>
        /// Members after FT_OK are numbered implicitly from 1 to 17, so their order has to match
        /// the driver's status codes.
        /// </summary>
        private enum FT_STATUS : UInt32
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR
        };

        internal enum FT_WORD_LENGTH : byte
        {
            FT_BITS_8 = 8,
            FT_BITS_7 = 7
        };

        internal enum FT_STOP_BITS : byte
        {
            /// <summary>
            /// Driver codes for stop bits: 0 for one, 2 for two.
            /// </summary>
            FT_STOP_BITS_1 = 0,
            FT_STOP_BITS_2 = 2
        }

        /// <summary>
        /// The layout must match the driver's node exactly, because GetDevices reads nodes at fixed
        /// offsets from one byte array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct FT_DEVICE_LIST_INFO_NODE
        {
            public UInt32 Flags;
            public UInt32 Type;
            public UInt32 ID;
            public UInt32 LocId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SERIAL_NUMBER_LENGTH)]
            public String SerialNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = DESCRIPTION_LENGTH)]
            public String Description;
            public UInt64 ftHandle;

            public bool IsOpen { get { return (Flags & 1) != 0; } }
        }

        /// <summary>
        /// Its size, taken with sizeof, is passed to the driver as the EEPROM data size, so the
        /// fields and packing must stay in line with the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct FT_EEPROM_232R
        {
            public FT_EEPROM_HEADER common;
            // value for _cbus
            public byte IsHighCurrent;
            public byte UseExtOsc;
            // value for _cbus

            ///* Inverts for RS232 ONLY - not valid for other deviceTypes
            public byte InvertTXD;	// non-zero if invert TXD
            public byte InvertRXD;	// non-zero if invert RXD
            public byte InvertRTS;	// non-zero if invert RTS
            public byte InvertCTS;	// non-zero if invert CTS
            public byte InvertDTR;	// non-zero if invert DTR
            public byte InvertDSR;	// non-zero if invert DSR
            public byte InvertDCD;	// non-zero if invert DCD
            public byte InvertRI;	    // non-zero if invert RI
            // end of inverts

            // fields for  _cbus
            public byte Cbus0;	// Cbus Mux control
            public byte Cbus1;	// Cbus Mux control
            public byte Cbus2;	// Cbus Mux control
            public byte Cbus3;	// Cbus Mux control
            public byte Cbus4;	// Cbus Mux control
            // end of _cbus

            public byte DriverType;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct FT_EEPROM_HEADER
        {
            public FT_DEVICE deviceType;   // FTxxxx device type to be programmed
                                           // Device descriptor options
            public UInt16 VendorId;           // 0x0403
            public UInt16 ProductId;          // 0x6001
            public byte SerNumEnable;      // non-zero if serial number to be used
                                           // Config descriptor options
            public UInt16 MaxPower;           // 0 < MaxPower <= 500
            public byte SelfPowered;       // 0 = bus powered, 1 = self powered
            public byte RemoteWakeup;      // 0 = not capable, 1 = capable
                                           // Hardware options
            public byte PullDownEnable;    // non-zero if pull down in suspend enabled
        }
    }
}

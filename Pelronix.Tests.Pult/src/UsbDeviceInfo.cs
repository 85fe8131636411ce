/*
 * Reads a device's firmware version, serial number and name over a transport. Each query writes a
 * one-byte request (1, 3 and 0 respectively) and reads the reply into a single 64-byte buffer
 * shared by all three. Create runs them in initializer order: firmware, serial, then name. The
 * private constructor leaves Create as the only way to build an instance. Read failures give 0 or
 * an empty string rather than an error here.
 */
using System;
using System.Text;

namespace Pelronix.Tests.Pult {
	public class UsbDeviceInfo {
		private static class OpCodes {
			public const byte DeviceNameRequest = 0;

			public const byte FirmwareVersionRequest = 1;

			public const byte SerialNumberRequest = 3;
		}

		public int FirmwareVersion { get; private set; }

		public string DeviceName { get; private set; }

		public string SerialNumber { get; private set; }

		private UsbDeviceInfo() {
		}

		public override string ToString() {
			return "Device name: " + DeviceName + "\nSerial number: " + SerialNumber + "\n" + $"Firmware version: {FirmwareVersion}";
		}

		public static UsbDeviceInfo Create(IDataTransport transport) {
			byte[] buffer = new byte[64];
            UsbDeviceInfo deviceInfo = new UsbDeviceInfo() {
                FirmwareVersion = getFirmwareVersion(buffer, transport),
                SerialNumber = getSerialNumber(buffer, transport),
                DeviceName = getDeviceName(buffer, transport)
            };

            return deviceInfo;
        }

		private static string getDeviceName(byte[] buffer, IDataTransport transport) {
			sendInformationRequest(OpCodes.DeviceNameRequest, buffer, transport);
			return readString(buffer, transport);
		}

		private static string getSerialNumber(byte[] buffer, IDataTransport transport) {
			sendInformationRequest(OpCodes.SerialNumberRequest, buffer, transport);
			return readString(buffer, transport);
		}

		private static int getFirmwareVersion(byte[] buffer, IDataTransport transport) {
			sendInformationRequest(OpCodes.FirmwareVersionRequest, buffer, transport);
			if (transport.Read(buffer, 2) != 2) {
				return 0;
			}
			// The two reply bytes are combined big-endian, so 0x01,0x02 gives 258; a read of any
			// other length yields 0.
			return (buffer[0] << 8) | buffer[1];
		}

		private static void sendInformationRequest(byte request, byte[] buffer, IDataTransport transport) {
            // The buffer is reset before each request because it is shared across queries.
            ArrayEx.Clear(buffer);
            buffer[0] = request;
			transport.Write(buffer, 1);
		}

		private static string readString(byte[] buffer, IDataTransport transport) {
			// Only a zero-byte read gives an empty string; any other count decodes the buffer.
			if (transport.Read(buffer, buffer.Length) == 0) {
				return string.Empty;
			}
			// All 64 bytes are decoded regardless of how many Read returned. Only trailing '\0'
			// characters are trimmed, and bytes above 127 decode as '?'.
			return new ASCIIEncoding().GetString(buffer).TrimEnd('\0');
		}
	}
}

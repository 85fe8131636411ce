/*
 * Base for devices that talk over an IDataTransport, using one shared 64-byte Buffer for commands
 * and replies. WriteCommand frames a 5-byte command. The static GetDeviceInfo queries identity
 * data and leaves the transport open or closed as it found it, returning null if anything throws.
 */
using System;

namespace Pelronix.Tests.Pult
{
	public abstract class UsbDevice
	{
		private const int MaxDataSize = 64;

		protected const int CommandSize = 5;

		public IDataTransport Transport { get; set; }

		protected readonly byte[] Buffer = new byte[MaxDataSize];

		public UsbDevice(IDataTransport transport)
		{
			Check.NotNull(transport, "transport");
			Transport = transport;
		}

		public UsbDeviceInfo GetDeviceInfo()
		{
			if (Transport == null)
			{
				return null;
			}
			return GetDeviceInfo(Transport);
		}

		public static UsbDeviceInfo GetDeviceInfo(IDataTransport transport)
		{
			// The starting open state is kept so that finally closes only a transport this method
			// opened.
			bool isOpen = transport.IsOpen;
			UsbDeviceInfo result = null;
			try
			{
				if (!transport.IsOpen)
				{
					transport.Open();
				}
				result = UsbDeviceInfo.Create(transport);
			}
			catch (Exception)
			{
			}
			finally
			{
				if (!isOpen)
				{
					transport.Close();
				}
			}
			return result;
		}

		protected void WriteCommand(byte command,ushort parameter)
		{
			// The frame is 2, command, parameter high byte, parameter low byte, 0; parameter
			// 0x0102 gives 2, cmd, 1, 2, 0.
			Buffer[0] = 2;
			Buffer[1] = command;
			Buffer[2] = (byte)((parameter >> 8) & 0xFF);
			Buffer[3] = (byte)(parameter & 0xFF);
			Buffer[4] = 0;
			Transport.Write(Buffer, CommandSize);
		}
	}
}

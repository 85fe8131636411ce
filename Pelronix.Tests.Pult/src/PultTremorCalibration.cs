/*
 * Runs a tremor calibration and reads back its limits. Start sends opcode 14 with CalibrationMode
 * as the parameter and marks the device running. GetTremorCalibrationValues stops the device,
 * sends opcode 15 and expects exactly one struct's worth of bytes in the shared Buffer. It then
 * decodes eight consecutive ushort fields from that data. HandlePacket is empty, so streamed
 * packets are ignored.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelronix.Tests.Pult {
	public struct TremorCalibrationValues {
		public static readonly TremorCalibrationValues Zeros = new TremorCalibrationValues {
			X1Mx = 0,
			X1Mn = 0,
			X2Mx = 0,
			X2Mn = 0,
			Y1Mx = 0,
			Y1Mn = 0,
			Y2Mx = 0,
			Y2Mn = 0
		};

		public ushort X1Mx;

		public ushort X1Mn;

		public ushort X2Mx;

		public ushort X2Mn;

		public ushort Y1Mx;

		public ushort Y1Mn;

		public ushort Y2Mx;

		public ushort Y2Mn;
	}

	public class PultTremorCalibration : PultBase {
		public static class OpCodes {
			public const byte PULT_TREMOR_CALIBRATE = 14;

			public const byte PULT_TREMOR_GETCALIBRATE = 15;
		}

		/// <summary>
		/// Eight ushort fields give 16 bytes, and the read below must return exactly this count.
		/// </summary>
		private static readonly int _tremorCalibrationValuesSize = Marshal.SizeOf(typeof(TremorCalibrationValues));

		public ushort CalibrationMode { get; set; }

		public PultTremorCalibration(IDataTransport transport)
			: base(transport) {
		}

		public override void Start() {
			WriteCommand(OpCodes.PULT_TREMOR_CALIBRATE, CalibrationMode);
			IsRunning = true;
		}

		public TremorCalibrationValues GetTremorCalibrationValues() {
			Stop();
			WriteCommand(OpCodes.PULT_TREMOR_GETCALIBRATE, 0);
			// A short read fails this check before any field is decoded.
			Check.OperationRequirements(Transport.Read(Buffer, _tremorCalibrationValuesSize) == _tremorCalibrationValuesSize, ExceptionsMessages.FailedToGetData);
			TremorCalibrationValues result = TremorCalibrationValues.Zeros;
			// BitConverter uses the machine's byte order, unlike the big-endian parameter written
			// by WriteCommand; on little-endian hardware, bytes 0x10,0x27 give 10000.
			result.X1Mx = BitConverter.ToUInt16(Buffer, 0);
			result.X1Mn = BitConverter.ToUInt16(Buffer, 2);
			result.X2Mx = BitConverter.ToUInt16(Buffer, 4);
			result.X2Mn = BitConverter.ToUInt16(Buffer, 6);
			result.Y1Mx = BitConverter.ToUInt16(Buffer, 8);
			result.Y1Mn = BitConverter.ToUInt16(Buffer, 10);
			result.Y2Mx = BitConverter.ToUInt16(Buffer, 12);
			result.Y2Mn = BitConverter.ToUInt16(Buffer, 14);
			return result;
		}

		protected override void HandlePacket(int index)
		{
		}
	}
}

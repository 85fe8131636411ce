/*
 * Runs resistor calibration on the device and reads back a minimum and a maximum for each of two
 * channels. Start sends the calibrate command and marks the object as running.
 * GetResistorsCalibrationValues stops it, sends the query command and reads an 8-byte reply
 * straight from the transport into the four fields. IsValid lets callers reject an implausible
 * result.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelronix.Tests.Pult {
    public struct ResistorsCalibrationValues {
        public static readonly ResistorsCalibrationValues Zeros;

        public ushort Lmn;
        public ushort Lmx;
        public ushort Rmn;
        public ushort Rmx;

        /// <summary>
        /// Every field must be neither 0 nor 0xFFFF, and each min must be strictly below its max.
        /// Example: Lmn 100, Lmx 900, Rmn 300, Rmx 300 is invalid because 300 is not below 300.
        /// </summary>
        public bool IsValid {
            get {
                Func<ushort, bool> notZeroOrAll = v => v != 0 && v != 0xFFFF; 
                Func<ushort, ushort, bool> minLessThanMax = (min, max) => min < max;

                return
                    notZeroOrAll(Lmn) && notZeroOrAll(Lmx) &&
                    notZeroOrAll(Rmn) && notZeroOrAll(Rmx) &&
                    minLessThanMax(Lmn, Lmx) && minLessThanMax(Rmn, Rmx);
            }
        }
    }

    public class PultResistorsCalibration : PultBase {
        /// <summary>
        /// Instance size of 8 bytes for four ushorts; the static Zeros field is not counted.
        /// </summary>
        private static readonly int _resistorsCalibrationValuesSize = Marshal.SizeOf(typeof(ResistorsCalibrationValues));

        public PultResistorsCalibration(IDataTransport transport) : base(transport) {
        }

        public override void Start() {
            WriteCommand(OpCodes.PULT_RESISTORS_CALIBRATE, 0);
            IsRunning = true;
        }

        public ResistorsCalibrationValues GetResistorsCalibrationValues() {
            Stop();
            WriteCommand(OpCodes.PULT_RESISTORS_GETCALIBRATE, 0);

            // A single read must return exactly 8 bytes, or FailedToGetData is thrown. The fields
            // are taken two bytes each from offsets 0, 2, 4 and 6, in the machine's byte order.
            Check.OperationRequirements(Transport.Read(Buffer, _resistorsCalibrationValuesSize) == _resistorsCalibrationValuesSize, ExceptionsMessages.FailedToGetData);

            var result = ResistorsCalibrationValues.Zeros;
            result.Lmn = BitConverter.ToUInt16(Buffer, 0);
            result.Lmx = BitConverter.ToUInt16(Buffer, 2);
            result.Rmn = BitConverter.ToUInt16(Buffer, 4);
            result.Rmx = BitConverter.ToUInt16(Buffer, 6);

            return result;
        }

        /// <summary>
        /// Left empty because the reply is read synchronously rather than through packets.
        /// </summary>
        protected override void HandlePacket(int index) {
        }

        private static class OpCodes {
            public const byte PULT_RESISTORS_CALIBRATE = 4;
            public const byte PULT_RESISTORS_GETCALIBRATE = 5;
        }
    }
}

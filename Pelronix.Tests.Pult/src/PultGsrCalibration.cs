/*
 * Runs GSR calibration on the device and reads back its result. Start sends the calibrate command
 * with CalibrationMode and only marks the object as running. GetGsrCalibrationValues stops it,
 * sends the query command and does one blocking read of the reply straight from the transport.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelronix.Tests.Pult {
    public class PultGsrCalibration : PultBase {
        /// <summary>
        /// Instance size of the struct: 4 bytes for its two ushort fields. The static Zeros field
        /// does not count toward it.
        /// </summary>
        private static readonly int _gsrCalibrationValuesSize = Marshal.SizeOf(typeof(GsrCalibrationValues));

        public ushort CalibrationMode { get; set; }

        public PultGsrCalibration(IDataTransport transport) : base(transport) {
        }

        public override void Start() {
            WriteCommand(OpCodes.PULT_GSR_CALIBRATE, CalibrationMode);
            IsRunning = true;
        }

        public GsrCalibrationValues GetGsrCalibrationValues() {
            Stop();
            WriteCommand(OpCodes.PULT_GSR_GETCALIBRATE, 0);

            // One read must return exactly that many bytes, or FailedToGetData is thrown. Min
            // comes from bytes 0 to 1 and Max from bytes 2 to 3 of the shared Buffer.
            Check.OperationRequirements(Transport.Read(Buffer, _gsrCalibrationValuesSize) == _gsrCalibrationValuesSize, ExceptionsMessages.FailedToGetData);

            var result = GsrCalibrationValues.Zeros;
            result.Min = BitConverter.ToUInt16(Buffer, 0);
            result.Max = BitConverter.ToUInt16(Buffer, 2);

            return result;
        }

        /// <summary>
        /// Any packet routed here is ignored; the reply is read directly instead.
        /// </summary>
        protected override void HandlePacket(int index) {

        }

        private static class OpCodes {
            public const byte PULT_GSR_CALIBRATE = 12;
            public const byte PULT_GSR_GETCALIBRATE = 13;
        }
    }
}

/*
 * Streams GSR readings from the device and reports each change. PultGsr starts with its opcode,
 * takes a 32-bit value from each matching packet and stores it through GsrValue. GsrValue raises
 * GsrValueChanged, with the old and new values, only when the value differs. GsrCalibrationValues
 * is the min and max pair read back by the calibration class.
 */
using System;

namespace Pelronix.Tests.Pult {
    public struct GsrCalibrationValues {
        public ushort Min;
        public ushort Max;

        /// <summary>
        /// Default instance with both fields zero, used as the starting value that is then filled
        /// in.
        /// </summary>
        public static GsrCalibrationValues Zeros;
    }

    public class PultGsr : PultBase, IGsr {
        private uint _gsrValue;

        public PultGsr(IDataTransport transport) : base(transport) {
            // Sets the inherited update interval to 25 ms for this channel.
            UpdateInterval = TimeSpan.FromMilliseconds(25);
        }
        public event EventHandler<GsrValueChangedEventArgs> GsrValueChanged;

        public uint GsrValue {
            get {
                return _gsrValue;
            }
            protected set {
                if (_gsrValue != value) {
                    var old = _gsrValue;
                    _gsrValue = value;
                    OnGsrValueChanged(old, value);
                }
            }
        }

        public override void Start() {
            Start(OpCodes.PULT_GSR_START, 0);
        }

        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_GSR_START)
                return;

            // The reading is an unsigned 32-bit value four bytes after index, in the machine's
            // byte order. Equal consecutive readings raise nothing.
            GsrValue = BitConverter.ToUInt32(Buffer, index + 4);
        }

        protected void OnGsrValueChanged(uint oldValue, uint newValue) {
            if (GsrValueChanged != null)
                GsrValueChanged(this, new GsrValueChangedEventArgs(oldValue, newValue));
        }

        private static class OpCodes {
            public const byte PULT_GSR_START = 10;
        }
    }
}

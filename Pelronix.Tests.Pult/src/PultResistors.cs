/*
 * Streams two resistor readings from the device and reports them as a two-element int array. Each
 * matching packet supplies one byte per reading, and values below the low threshold are forced to
 * 0. The pair is stored through ResistorsValues, which decides whether to raise
 * ResistorsValuesChanged.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class PultResistors : PultBase, IResistors {
        private const int _resistorsLowThreshold = 4;
        /// <summary>
        /// Starting pair; -1 can never come from a byte, so the first real reading always differs
        /// from it.
        /// </summary>
        private static readonly int[] _resistorsValuesUndefined = new int[] { -1, 1 };

        private int[] _resistorsValues = _resistorsValuesUndefined;

        /// <summary>
        /// When false, every packet raises the event, even when the values are identical.
        /// </summary>
        public bool NotifyOnChange { get; set; } = true;

        public PultResistors(IDataTransport transport) : base(transport) {
            UpdateInterval = TimeSpan.FromMilliseconds(50);
        }

        public event EventHandler<ResistorsValueChangedEventArgs> ResistorsValuesChanged;

        public int[] ResistorsValues {
            get {
                return _resistorsValues;
            }
            protected set {
                Check.NotNull(value, "ResistorsValues");
                // Any array whose length is not 2 is rejected.
                Check.OperationRequirements(value.Length == _resistorsValuesUndefined.Length, "ResistorsValues");

                if (!NotifyOnChange) {
                    _resistorsValues = value;
                    OnResistorsValuesChanged(value);
                    return;
                }

                // The event receives the new array before it is stored, so a handler that reads
                // ResistorsValues still sees the old pair.
                if (value[0] != _resistorsValues[0] || value[1] != _resistorsValues[1])
                    OnResistorsValuesChanged(value);

                _resistorsValues = value;

            }
        }

        public override void Start() {
            Start(OpCodes.PULT_RESISTORS_START, 0);
        }

        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_RESISTORS_START)
                return;

            // Readings are one byte each, at index + 2 and index + 3. Example: bytes 3 and 200
            // give {0, 200}, because 3 is under the threshold of 4.
            byte lvalue = Buffer[index + 2];
            if (lvalue < _resistorsLowThreshold) lvalue = 0;
            byte rvalue = Buffer[index + 3];
            if (rvalue < _resistorsLowThreshold) rvalue = 0;

            ResistorsValues = new int[] { lvalue, rvalue };
        }

        protected void OnResistorsValuesChanged(int[] values) {
            if (ResistorsValuesChanged != null)
                ResistorsValuesChanged(this, new ResistorsValueChangedEventArgs(values));
        }

        private static class OpCodes {
            public const byte PULT_RESISTORS_START = 3;

        }
    }
}

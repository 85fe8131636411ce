/*
 * Streams a single on/off state from the device with a 20 ms update interval. It raises
 * TeppingValueChanged only when that state flips, and each matching packet is reduced to a bool by
 * testing one byte.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class PultTepping : PultBase, ITepping {
        private bool _teppingValue;

        public PultTepping(IDataTransport transport) : base(transport) {
            UpdateInterval = TimeSpan.FromMilliseconds(20);
        }

        public event EventHandler<TeppingChangedEventArgs> TeppingValueChanged;

        public bool TeppingValue {
            get {
                return _teppingValue;
            }
            protected set {
                if (value != _teppingValue) {
                    _teppingValue = value;
                    OnTeppingValueChanged(value);
                }
            }
        }

        public override void Start() {
            Start(OpCodes.PULT_TEPPING_START, 0);
        }

        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_TEPPING_START)
                return;

            // Only the byte five after index is examined, and any non-zero value means true.
            // Example: packets with 0, then 7, then 3 raise one event for true and nothing for the
            // third packet.
            TeppingValue = Buffer[index + 5] > 0;
        }

        protected void OnTeppingValueChanged(bool value) {
            if (TeppingValueChanged != null)
                TeppingValueChanged(this, new TeppingChangedEventArgs(value));
        }

        private static class OpCodes {
            public const byte PULT_TEPPING_START = 6;
        }
    }
}

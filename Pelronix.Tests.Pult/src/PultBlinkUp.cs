/*
 * Listens for device packets that carry the up opcode and raises ButtonPressed with the next byte
 * as StopFrequency. Start hands that opcode and a parameter of 0 to the base Start overload; other
 * opcodes are ignored.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class BlinkUpButtonPressedEventArgs : EventArgs {
        public BlinkUpButtonPressedEventArgs(int stopFrequency) {
            StopFrequency = stopFrequency;
        }

        public int StopFrequency { get; private set; }

    }

    public class PultBlinkUp : PultBase {
        public PultBlinkUp(IDataTransport transport) : base(transport) { }

        public event EventHandler<BlinkUpButtonPressedEventArgs> ButtonPressed;

        public override void Start() {
            Start(OpCodes.PULT_BIGLED_UP, 0);
        }

        /// <summary>
        /// Opcode at index + 1, one-byte value at index + 2, so StopFrequency is always between 0
        /// and 255.
        /// </summary>
        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_BIGLED_UP)
                return;

            if (ButtonPressed != null)
                ButtonPressed(this, new BlinkUpButtonPressedEventArgs(Buffer[index + 2]));
        }

        private static class OpCodes {
            public const byte PULT_BIGLED_UP = 8;

        }

    }
}

/*
 * Listens for device packets that carry the down opcode and raises ButtonPressed with the byte
 * after it as StopFrequency. Start passes that opcode and a parameter of 0 to the base Start
 * overload, and HandlePacket ignores every packet with another opcode.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class BlinkDownButtonPressedEventArgs : EventArgs {
        public BlinkDownButtonPressedEventArgs(int stopFrequency) {
            StopFrequency = stopFrequency;
        }

        public int StopFrequency { get; private set; }

    }

    public class PultBlinkDown : PultBase {
        public PultBlinkDown(IDataTransport transport) : base(transport) { }

        public event EventHandler<BlinkDownButtonPressedEventArgs> ButtonPressed;

        public override void Start() {
            Start(OpCodes.PULT_BIGLED_DOWN, 0);
        }

        /// <summary>
        /// The opcode sits one byte after index and the value two bytes after. The value is a
        /// single byte, so StopFrequency ranges from 0 to 255.
        /// </summary>
        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_BIGLED_DOWN)
                return;

            if (ButtonPressed != null)
                ButtonPressed(this, new BlinkDownButtonPressedEventArgs(Buffer[index + 2]));
        }

        private static class OpCodes {
            public const byte PULT_BIGLED_DOWN = 9;

        }

    }
}

/*
 * Switches the device's LED on or off with a one-shot command and keeps the last requested state
 * locally.
 */
namespace Pelronix.Tests.Pult {
    public class PultLed : PultBase {
        protected bool _ledState;

        public PultLed(IDataTransport transport) : base(transport) { }

        /// <summary>
        /// Sends a command only when the value changes, and requires an open transport, throwing
        /// NotConnected otherwise.
        /// </summary>
        public bool LedState {
            get { return _ledState; }
            set {
                if (_ledState != value) {
                    Check.OperationRequirements(Transport.IsOpen, ExceptionsMessages.NotConnected);

                    _ledState = value;
                    setLedState(_ledState);
                }
            }
        }

        protected override void HandlePacket(int index) { }

        /// <summary>
        /// If the command throws, the exception is swallowed and the stored state flips back to the
        /// previous value. LedState then reads as unchanged while the caller sees no error.
        /// Example: setting true on a failing transport leaves LedState false.
        /// </summary>
        private void setLedState(bool state) {
            try {
                WriteCommand(OpCodes.PULT_BIGLED_SET, System.Convert.ToUInt16(state));
            }
            catch {
                _ledState = !state;
            }
        }


        private static class OpCodes {
            public const byte PULT_BIGLED_SET = 7;
        }
    }
}

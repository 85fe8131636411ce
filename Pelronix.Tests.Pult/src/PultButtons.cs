/*
 * Turns button packets into ButtonPressed events, with the press state kept alive by a
 * DispatcherTimer. Each accepted packet sets IsPressed, which restarts the timer. If no further
 * packet arrives within UpdateInterval, the tick sets IsPressed back to false. ButtonPressed is
 * raised only on the change from released to pressed, so a stream of packets for one held button
 * produces one event.
 */
using System;
using System.Windows.Threading;

namespace Pelronix.Tests.Pult {
    public class PultButtons : PultBase, IButtons {
        private const int _pressThreshold = 200;
        private bool _isPressed;
        public bool IsPressed {
            get {
                return _isPressed;
            }
            // Records the previous value on every assignment, even when the value is unchanged.
            // Assigning true restarts the countdown from zero, and assigning false cancels it.
            set {
                IsPressedOldValue = _isPressed;
                _isPressed = value;

                if (_isPressed) {
                    _resetButtonsTimer.Stop();
                    _resetButtonsTimer.Start();
                } else {
                    _resetButtonsTimer.Stop();
                }
            }
        }

        public bool IsPressedOldValue {
            get; set;
        }

        public bool ResetTimerOnButtonPress { get; set; } = true;

        /// <summary>
        /// DispatcherTimer ticks on the dispatcher of the thread that created it, so that thread
        /// needs a running dispatcher for IsPressed to reset.
        /// </summary>
        private DispatcherTimer _resetButtonsTimer = new DispatcherTimer();

        public PultButtons(IDataTransport transport) : base(transport) { }

        public event EventHandler<ButtonPressedEventArgs> ButtonPressed;

        /// <summary>
        /// Removing the handler before adding it stops repeated Start calls from subscribing twice.
        /// The interval is copied here, so changes to UpdateInterval after Start do not reach the
        /// timer.
        /// </summary>
        public override void Start() {
            _resetButtonsTimer.Tick -= ResetTimerTick;
            _resetButtonsTimer.Stop();
            _resetButtonsTimer.Interval = UpdateInterval;
            _resetButtonsTimer.Tick += ResetTimerTick;

            // The bool is sent as parameter 1 or 0.
            Start(OpCodes.PULT_KEYS_START, Convert.ToUInt16(ResetTimerOnButtonPress));
        }

        public override void Stop() {
            base.Stop();
        }

        private void ResetTimerTick(object sender, EventArgs e) {
            IsPressed = false;
        }

        /// <summary>
        /// Layout relative to index: opcode at +1, button code at +2, and a 32-bit time at +4 in
        /// the machine's byte order. Example: with UpdateInterval at 100 ms and packets every 50
        /// ms, only the first packet raises the event, and IsPressed returns to false 100 ms after
        /// the last one.
        /// </summary>
        protected override void HandlePacket(int index) {
            if (Buffer[index + 1] != OpCodes.PULT_KEYS_START)
                return;

            var button = (PultButton)Buffer[index + 2];
            // None packets are dropped before IsPressed is touched, so they neither extend nor end
            // a press.
            if (button == PultButton.None) {
                return;
            }

            int time = BitConverter.ToInt32(Buffer, index + 4);

            if (!IsPressed) {
                OnButtonPressed(button, time);
            }
            IsPressed = true;
        }

        protected void OnButtonPressed(PultButton button, int time) {
            if (ButtonPressed != null)
                ButtonPressed(this, new ButtonPressedEventArgs(button, time));
        }

        private static class OpCodes {
            public const byte PULT_KEYS_START = 2;
        }
    }
}

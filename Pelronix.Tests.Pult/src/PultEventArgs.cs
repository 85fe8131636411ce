/*
 * Event argument types that carry single readings from the pult to subscribers, each filled
 * through its constructor. Change events hold both the old and the new value so handlers can
 * compare them. Only TremorChangedEventArgs also has a publicly settable value, NewPosDirty,
 * assigned after construction.
 */
using System;
using System.Windows;

namespace Pelronix.Tests.Pult {
    public class ButtonPressedEventArgs : EventArgs {
        public ButtonPressedEventArgs(PultButton button, int time) {
            Button = button;
            Time = time;
        }

        public PultButton Button { get; private set; }

        // время нажатия по таймеру пульта, мс
        public int Time { get; private set; }
    }

    public class GsrValueChangedEventArgs : EventArgs {
        public GsrValueChangedEventArgs(uint oldValue, uint newValue) {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public uint OldValue { get; private set; }

        public uint NewValue { get; private set; }
    }

    public class ResistorsValueChangedEventArgs : EventArgs {
        /// <summary>
        /// The array is stored as passed and not copied, so later changes by the sender are visible
        /// to handlers.
        /// </summary>
        public ResistorsValueChangedEventArgs(int[] values) {
            Values = values;
        }

        public int[] Values { get; private set; }
    }

    public class TeppingChangedEventArgs : EventArgs {
        public TeppingChangedEventArgs(bool value) {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    public class InSiloChangedEventArgs : EventArgs {
        public InSiloChangedEventArgs(bool value) {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    public class TremorPositionChangedEventArgs : EventArgs {
        /// <summary>
        /// Point is the WPF System.Windows.Point with double coordinates.
        /// </summary>
        public TremorPositionChangedEventArgs(Point position) {
            Position = position;
        }

        public Point Position { get; private set; }
    }

    public class TremorChangedEventArgs : EventArgs {
        public TremorChangedEventArgs(Point oldPosition, Point newPosition, bool inSilo, bool tepping) {
            OldPosition = oldPosition;
            NewPosition = newPosition;
            InSilo = inSilo;
            Tepping = tepping;
        }

        public Point OldPosition { get; private set; }

        public Point NewPosition { get; private set; }

        // координаты датчика без нормировки (2..12)
        public Point NewPosDirty { get; set; }

        public bool InSilo { get; private set; }

        public bool Tepping { get; private set; }
    }
}

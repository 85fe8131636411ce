/*
 * Typed payloads for MessageReceived, each built from the matching packed DeskMessages struct. The
 * base class carries only the message type, which DeskSerial uses to match replies to waiting and
 * queued requests. A bare base instance is also passed to the queue when SendSync gives up on a
 * request. Derived constructors turn raw bytes into flags, booleans, enums, strings and byte
 * offsets.
 */
using System;

namespace Pelronix.Tests.FtdiDesk
{
    public class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(MessageType type)
        {
            Type = type;
        }

        public MessageType Type { get; }
    }

    public class ButtonsReceivedEventArgs : MessageReceivedEventArgs
    {
        internal ButtonsReceivedEventArgs(DeskMessages.Buttons data)
            : base(MessageType.Buttons)
        {
            Ticks = data.Ticks;
            // Both states are reinterpreted as ButtonType flags without masking.
            Buttons = (ButtonType)data.NewState;
            ButtonsPrev = (ButtonType)data.OldState;
        }

        public uint Ticks { get; }

        public ButtonType Buttons { get; }
        public ButtonType ButtonsPrev { get; }

        /// <summary>
        /// True when the new state differs from ButtonType.None.
        /// </summary>
        public bool AnyPressed => Buttons != ButtonType.None;
    }

    public class AdcReceivedEventArgs : MessageReceivedEventArgs
    {
        internal AdcReceivedEventArgs(DeskMessages.Adc data)
            : base(MessageType.Adc)
        {
            XRaw = data.RotaryX;
            YRaw = data.RotaryY;
            SR1 = data.SR1;
            SR2 = data.SR2;
        }

        /// <summary>
        /// X, Y and SkinResistance are left null here and can be set only inside this assembly.
        /// </summary>
        public int? X { get; internal set; }
        public int XRaw { get; }

        public int? Y { get; internal set; }
        public int YRaw { get; }

        public int SR1 { get; }
        public int SR2 { get; }
        public int? SkinResistance { get; internal set; }
    }

    public class ProbeReceivedEventArgs : MessageReceivedEventArgs
    {
        internal ProbeReceivedEventArgs(DeskMessages.Probe data)
            : base(MessageType.Probe)
        {
            Ticks = data.Ticks;
            // Any non-zero byte counts as active.
            Probe = data.NewState != 0;
            ProbePrev = data.OldState != 0;
        }

        public uint Ticks { get; }

        public bool Probe { get; }
        public bool ProbePrev { get; }
    }

    public class SweepCompleteReceivedEventArgs : MessageReceivedEventArgs
    {
        internal SweepCompleteReceivedEventArgs(DeskMessages.SweepComplete data)
            : base(MessageType.SweepComplete)
        {
            FinalFreq = data.FinalFreq;
            SweepTime = data.SweepTime;
        }

        public int FinalFreq { get; }
        public uint SweepTime { get; }
    }

    public class LedReceivedEventArgs : MessageReceivedEventArgs
    {
        internal LedReceivedEventArgs(DeskMessages.Led data)
            : base(MessageType.Led)
        {
            State = data.LedState != 0;
        }
        public bool State { get; }
    }

    public class SweepReceivedEventArgs : MessageReceivedEventArgs
    {
        internal SweepReceivedEventArgs(DeskMessages.Sweep data)
            : base(MessageType.Sweep)
        {
            // 0 maps to Off, 1 to Increase and every other value to Decrease, so 2 and 255 both
            // read as Decrease.
            if (data.Direction == 0)
                Direction = SweepDirection.Off;
            else if (data.Direction == 1)
                Direction = SweepDirection.Increase;
            else
                Direction = SweepDirection.Decrease;
        }

        public SweepDirection Direction { get; }
    }

    public class VersionReceivedEventArgs : MessageReceivedEventArgs
    {
        internal VersionReceivedEventArgs(DeskMessages.Version data)
            : base(MessageType.Version)
        {
            // Major 1 and Minor 4 give "1.4".
            Version = $"{data.Major}.{data.Minor}";
        }

        public string Version { get; }
    }

    public class FlashOpStatusEventArgs : MessageReceivedEventArgs
    {
        internal FlashOpStatusEventArgs(DeskMessages.FlashOpStatus data)
            : base(MessageType.FlashOpStatus)
        {
            Operation = getOperation(data.Operation);
            Status = getStatus(data.Status);
        }

        public FlashOp Operation { get; }
        public FlashOpStatus Status { get; }

        /// <summary>
        /// Relies on FlashOp values that equal the wire bytes; any other byte becomes Unknown.
        /// </summary>
        private static FlashOp getOperation(byte op)
        {
            switch (op)
            {
                case (byte)FlashOp.Erase: return FlashOp.Erase;
                case (byte)FlashOp.Write: return FlashOp.Write;
                case (byte)FlashOp.Read: return FlashOp.Read;

                default: return FlashOp.Unknown;
            }
        }

        private static FlashOpStatus getStatus(byte status)
        {
            // Bytes other than Ok and DataSizeError map to Unknown, which DeskFlash treats as an
            // error.
            switch (status)
            {
                case (byte)FlashOpStatus.Ok: return FlashOpStatus.Ok;
                case (byte)FlashOpStatus.DataSizeError: return FlashOpStatus.DataSizeError;

                default: return FlashOpStatus.Unknown;
            }
        }
    }

    public class FlashDataEventArgs : MessageReceivedEventArgs
    {
        internal FlashDataEventArgs(DeskMessages.FlashDataHeader header, byte[] data)
            : base(MessageType.FlashData)
        {
            // WordsOffset counts 4-byte words, so 5 becomes byte offset 20. This undoes the >> 2
            // that DeskFlash applies to offsets it sends.
            Offset = header.WordsOffset << 2;
            Data = data;
        }

        public int Offset { get; }
        public byte[] Data { get; }
    }

    public class GetTimeEventArgs : MessageReceivedEventArgs
    {
        internal GetTimeEventArgs(DeskMessages.TimeMessage data)
            : base(MessageType.GetTime)
        {
            Time = data.Time;
        }

        public uint Time { get; }
    }

    public class ResetTimerEventArgs : MessageReceivedEventArgs
    {
        internal ResetTimerEventArgs(DeskMessages.TimeMessage data)
            : base(MessageType.ResetTimer)
        {
            // Same TimeMessage layout as GetTime; only the property name differs.
            ResetTime = data.Time;
        }

        public uint ResetTime { get; }
    }

    public class PingEventArgs : MessageReceivedEventArgs
    {
        internal PingEventArgs(DeskMessages.PingMessage data)
            : base(MessageType.Ping)
        {
            UserData = data.UserData;
        }

        public byte UserData { get; }
    }

}

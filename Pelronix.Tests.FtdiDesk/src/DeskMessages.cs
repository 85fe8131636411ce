/*
 * Describes the binary messages the desk sends. Each packed struct mirrors one message layout byte
 * for byte, starting with a one-byte type. DeskSerial first reads the type, asks GetHeaderSize how
 * many header bytes to collect, then asks GetMessageSize for the total length, and finally casts
 * its buffer to the matching struct. Multi-byte fields are read by pointer cast, so they take the
 * host's byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelronix.Tests.FtdiDesk
{
    internal static unsafe class DeskMessages
    {
        public const int MESSAGE_TYPE_SIZE = sizeof(byte);

        /// <summary>
        /// Pack = 1 removes padding, so this struct is 7 bytes: type, a 4-byte tick count, then the
        /// old and new states.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Buttons
        {
            public byte Type;
            public uint Ticks;
            public byte OldState; // мажные кнопки, заданные маской "ButtonType"
            public byte NewState; // мажные кнопки, заданные маской "ButtonType"
        }

        /// <summary>
        /// 9 bytes: the type followed by four 16-bit readings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Adc
        {
            public byte Type;
            public ushort RotaryX;
            public ushort RotaryY;
            public ushort SR1;
            public ushort SR2;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Probe
        {
            public byte Type;
            public uint Ticks;
            public byte OldState;
            public byte NewState;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SweepComplete
        {
            public byte Type;
            public uint SweepTime;
            public byte FinalFreq;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Led
        {
            public byte Type;
            public byte LedState;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Sweep
        {
            public byte Type;
            public byte Direction;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Version
        {
            public byte Type;
            public byte Major;
            public byte Minor;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FlashOpStatus
        {
            public byte Type;
            public byte Operation;
            public byte Status;
        }

        /// <summary>
        /// Fixed 4-byte prefix of a FlashData message. DataLength payload bytes follow it, and
        /// WordsOffset counts 4-byte words.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FlashDataHeader
        {
            public byte Type;
            public byte DataLength;
            public byte WordsOffset;
            public byte Reserved0;
        }

        /// <summary>
        /// 5 bytes, shared by the ResetTimer and GetTime messages.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TimeMessage
        {
            public byte Type;
            public uint Time;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PingMessage
        {
            public byte Type;
            public byte UserData;
        }

        /// <summary>
        /// Enum.IsDefined accepts any declared MessageType value. If such a value has no case in
        /// GetMessageSize, its size comes back as -1 and the receiver drops the packet.
        /// </summary>
        public static bool IsValidMessageType(MessageType message)
        {
            return Enum.IsDefined(typeof(MessageType), message);
        }

        /// <summary>
        /// Only FlashData has a longer header, 4 bytes, because its length byte sits after the
        /// type. Every other type is sized by its first byte alone.
        /// </summary>
        public static int GetHeaderSize(MessageType message)
        {
            int headerSize = DeskMessages.MESSAGE_TYPE_SIZE;
            if (message == MessageType.FlashData)
                headerSize = sizeof(DeskMessages.FlashDataHeader);

            return headerSize;
        }

        /// <summary>
        /// Precondition: pBuffer holds at least GetHeaderSize bytes for its type. Fixed messages
        /// return their struct size. FlashData adds its payload, so DataLength 40 gives 4 + 40 =
        /// 44. Unrecognized types return -1.
        /// </summary>
        public static int GetMessageSize(byte* pBuffer)
        {
            var message = (MessageType)(*pBuffer);
            switch (message)
            {
                case MessageType.Buttons:
                    return sizeof(DeskMessages.Buttons);

                case MessageType.Adc:
                    return sizeof(DeskMessages.Adc);

                case MessageType.Probe:
                    return sizeof(DeskMessages.Probe);

                case MessageType.SweepComplete:
                    return sizeof(DeskMessages.SweepComplete);

                case MessageType.Led:
                    return sizeof(DeskMessages.Led);

                case MessageType.Sweep:
                    return sizeof(DeskMessages.Sweep);

                case MessageType.Version:
                    return sizeof(DeskMessages.Version);


                case MessageType.FlashOpStatus:
                    return sizeof(DeskMessages.FlashOpStatus);

                case MessageType.ResetTimer:
                    return sizeof(DeskMessages.TimeMessage);

                case MessageType.GetTime:
                    return sizeof(DeskMessages.TimeMessage);

                case MessageType.Ping:
                    return sizeof(DeskMessages.PingMessage);

                case MessageType.FlashData:
                    var header = *((DeskMessages.FlashDataHeader *)pBuffer);
                    return sizeof(DeskMessages.FlashDataHeader) + header.DataLength; 
            }

            return -1;
        }

    }

}

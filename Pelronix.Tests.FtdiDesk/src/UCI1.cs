/*
 * Byte-packed 48-byte record: a version tag and options, a 16-byte serial number, then maximum and
 * minimum values for X, Y and SR as 32-bit integers.
 */
using System.Runtime.InteropServices;

namespace Pelronix.Tests.FtdiDesk
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UCI1
    {
        public const int VERSION_TAG = 0x31494355;
        public const int SERIAL_NUMBER_LENGTH = 16;

        public int VersionTag;
        public int Options;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SERIAL_NUMBER_LENGTH)]
        public byte[] SerialNumber;
        public int XMax;
        public int XMin;
        public int YMax;
        public int YMin;
        public int SRMax;
        public int SRMin;

    }
}

/*
 * Holds the desk calibration values (rotary and resistance ADC ranges plus a serial string) and
 * converts them to and from the fixed binary UCI1 record. Serialize goes through ToStructure and
 * marshals the struct into a byte array of GetBinarySize bytes. Deserialize marshals the bytes
 * back and builds the object through Create. A buffer that is too short, or a record whose version
 * tag differs, yields null rather than an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pelronix.Tests.FtdiDesk
{
    public class DeskCalibrationInfo
    {
        public static readonly string DefaultSerialNumber = "SHH-UPDK-P000000";

        public string SerialNumber { get; set; } = DefaultSerialNumber;

        public DeskCalibrationInfo()
        { }

        public int XMin { get; set; }

        public int XMax { get; set; }

        public int YMin { get; set; }

        public int YMax { get; set; }

        public int SRMin { get; set; }

        public int SRMax { get; set; }

        /// <summary>
        /// One zero or negative code marks the whole range unset, and AdcConverter then keeps its
        /// defaults for that range.
        /// </summary>
        public bool IsAdcRangeSet
        {
            get { return isCodeSet(XMin) && isCodeSet(XMax) && isCodeSet(YMin) && isCodeSet(YMax); }
        }

        public bool IsSRRangeSet
        {
            get { return isCodeSet(SRMin) && isCodeSet(SRMax); }
        }

        internal static DeskCalibrationInfo Create(ref UCI1 info)
        {
            var deviceInfo = new DeskCalibrationInfo()
            {
                SerialNumber = Encoding.ASCII.GetString(info.SerialNumber).TrimEnd('\0'),
                XMin = info.XMin,
                XMax = info.XMax,
                YMin = info.YMin,
                YMax = info.YMax,
                SRMin = info.SRMin,
                SRMax = info.SRMax
            };

            return deviceInfo;
        }

        internal static UCI1 ToStructure(DeskCalibrationInfo info)
        {
            // A null serial falls back to the default. Longer serials are cut to the field length
            // and shorter ones are padded with NUL bytes, which Create trims off again on read.
            var serial = info.SerialNumber ?? DefaultSerialNumber;
            if (serial.Length > UCI1.SERIAL_NUMBER_LENGTH)
                serial = serial.Substring(0, UCI1.SERIAL_NUMBER_LENGTH);

            var uci = new UCI1()
            {
                VersionTag = UCI1.VERSION_TAG,
                SerialNumber = Encoding.ASCII.GetBytes(serial.PadRight(UCI1.SERIAL_NUMBER_LENGTH, '\0')),
                XMin = info.XMin,
                XMax = info.XMax,
                YMin = info.YMin,
                YMax = info.YMax,
                SRMin = info.SRMin,
                SRMax = info.SRMax
            };

            return uci;
        }

        internal static int GetBinarySize()
        {
            return Marshal.SizeOf<UCI1>();
        }

        internal static unsafe byte[] Serialize(DeskCalibrationInfo info)
        {
            var uci = ToStructure(info);
            // The buffer is pinned so StructureToPtr can write the struct straight into it; false
            // means no old contents are freed first.
            var buffer = new byte[GetBinarySize()];

            fixed (byte* pBuffer = buffer)
            {
                Marshal.StructureToPtr(uci, (IntPtr)pBuffer, false);
            }

            return buffer;
        }

        internal static unsafe DeskCalibrationInfo Deserialize(byte[] buffer)
        {
            // Extra trailing bytes are ignored; only the first GetBinarySize bytes are read.
            if (buffer.Length < GetBinarySize())
                return null;

            fixed (byte* pBuffer = buffer)
            {
                IntPtr ptrSrc = (IntPtr)pBuffer;
                var uci = Marshal.PtrToStructure<UCI1>(ptrSrc);

                if (uci.VersionTag != UCI1.VERSION_TAG)
                    return null;

                return Create(ref uci);
            }
        }

        /// <summary>
        /// Both bounds are exclusive, so 0 and int.MaxValue both count as unset.
        /// </summary>
        private bool isCodeSet(int value)
        {
            return value > 0 && value < int.MaxValue;
        }


    }
}

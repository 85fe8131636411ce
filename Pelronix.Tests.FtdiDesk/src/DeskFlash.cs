/*
 * Stores and reads the calibration record in device flash through request/response exchanges on
 * DeskSerial. Writing erases first, then writes the serialized record at offset 0. Reading asks
 * for exactly GetBinarySize bytes from offset 0 and deserializes them. Each request waits up to
 * TIMEOUT_MS for a reply of the expected type and throws TimeoutException if none arrives.
 */
using System;

namespace Pelronix.Tests.FtdiDesk
{
    class DeskFlash
    {
        private const int TIMEOUT_MS = 200;

        private const int MAX_PACKET_DATA = 248;
        private const int MAX_FLASH_OFFSET = 1020;

        private DeskSerial _deskSerial;

        public DeskFlash(DeskSerial deskSerial)
        {
            _deskSerial = deskSerial;
        }

        /// <summary>
        /// The erase must succeed before the write is sent. A non-Ok status from either step raises
        /// InvalidOperationException.
        /// </summary>
        public void WriteCalibrationInfo(DeskCalibrationInfo info)
        {
            FlashOpStatus? erase_status = erase();

            if (erase_status == null)
                throw new TimeoutException("Flash erase timeout");

            if (erase_status != FlashOpStatus.Ok)
                throw new InvalidOperationException("Flash erase error");

            var data = DeskCalibrationInfo.Serialize(info);

            var write_status = write(data, 0);

            if (write_status == null)
                throw new TimeoutException("Flash write timeout");

            if (write_status != FlashOpStatus.Ok)
                throw new InvalidOperationException("Flash write error");
        }

        public DeskCalibrationInfo ReadCalibrationInfo()
        {
            var count = DeskCalibrationInfo.GetBinarySize();

            var data = read(0, count);
            if (data == null)
                throw new TimeoutException("Timeout while reading flash");

            // Can return null when the bytes read carry another version tag or are too few.
            return DeskCalibrationInfo.Deserialize(data);
        }

        private FlashOpStatus? erase()
        {
            var command = new byte[] { 0x55, 0x01, (byte)FlashOp.Erase };
            var response = _deskSerial.SendSync(command, MessageType.FlashOpStatus, TIMEOUT_MS);
            if (response == null)
                throw new TimeoutException("Timeout while flash erase");

            return (response as FlashOpStatusEventArgs).Status;
        }

        private FlashOpStatus? write(byte[] data, int flashOffset)
        {
            // Byte 1 counts the bytes that follow it: for a 20-byte record the package is 24 bytes
            // and byte 1 is 22. The offset is sent in 4-byte words, so offset 8 is sent as 2.
            byte[] package = new byte[4 + data.Length];
            package[0] = 0x55;
            package[1] = (byte)(package.Length - 2);
            package[2] = (byte)FlashOp.Write;
            package[3] = (byte)(flashOffset >> 2);
            Array.Copy(data, 0, package, 4, data.Length);


            var response = _deskSerial.SendSync(package, MessageType.FlashOpStatus, TIMEOUT_MS);
            if (response == null)
                throw new TimeoutException("Timeout while writing flash");

            return (response as FlashOpStatusEventArgs).Status;
        }

        private byte[] read(int flashOffset, int dataCount)
        {
            // Offset and count are sent in 4-byte words, so a 40-byte record is requested as 10
            // words. The length 0x03 counts the three bytes after it, the same rule write uses.
            var command = new byte[]
            {
                0x55,
                0x03,
                (byte)FlashOp.Read,
                (byte)(flashOffset >> 2),
                (byte)(dataCount >> 2)
            };

            var response = _deskSerial.SendSync(command, MessageType.FlashData, TIMEOUT_MS);
            if (response == null)
                throw new TimeoutException("Timeout while reading flash");

            return (response as FlashDataEventArgs).Data;
        }
    }
}

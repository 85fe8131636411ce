/*
 * Talks to a serial bootloader through an Ft232R opened at 57600 baud with even parity and 100 ms
 * timeouts. Create sends one sync byte and returns an instance only if the reply is the ACK byte.
 * Each command sends a command byte and its complement, waits for ACK, sends its arguments with an
 * XOR checksum and waits for ACK again. All replies land in the shared _buffer and _readCount that
 * checkAckReceived inspects, so calls must not overlap.
 */
using System;

namespace Pelronix.Tests.FtdiDesk
{
    public class Gd32Bootloader : IDisposable
    {
        public const int FLASH_DATA_PAGE = 63;

        private const int BOOTLOADER_ACK = 0x79;
        public const int FLASH_PAGE_SIZE = 2048;
        public const int FLASH_ORIGIN = 0x08000000;
        /// <summary>
        /// Start of page 63: 0x08000000 + 63 * 2048 = 0x0801F800.
        /// </summary>
        public const int FLASH_DATA_ORIGIN = FLASH_ORIGIN + FLASH_DATA_PAGE * FLASH_PAGE_SIZE;
        public const int MAX_PACKET_SIZE = 256;
        private static readonly string ERROR_NACK = "Device send NACK";

        private uint _readCount;
        private Ft232R _ft232R;
        /// <summary>
        /// Scratch space for command bytes and replies, reused by every call.
        /// </summary>
        private byte[] _buffer = new byte[MAX_PACKET_SIZE];

        private Gd32Bootloader(Ft232R ft232R)
        {
            _ft232R = ft232R;
        }

        public static Gd32Bootloader Create(FtdiInfo deviceInfo)
        {
            var ft232R = new Ft232R()
            {
                BaudRate = 57600,
                ReadTimeout = 100,
                WriteTimeout = 100,
                Parity = Ft232R.UartParity.Even
            };
            try
            {
                ft232R.Open(deviceInfo);
                byte[] buffer = new byte[] { 0x7F };
                ft232R.Write(buffer, 0, (uint)buffer.Length);
                if (ft232R.Read(buffer, 0, 1) == 0)
                {
                    throw new TimeoutException("Bootloader timeout");
                }
                if (buffer[0] != BOOTLOADER_ACK)
                {
                    throw new InvalidOperationException("Bootloader invalid handshake");
                }
                return new Gd32Bootloader(ft232R);
            }
            catch (Exception)
            {
                // Any failure during the handshake closes the port before rethrowing.
                ft232R.Dispose();
                throw;
            }
        }
        public void Dispose()
        {
            if (_ft232R != null)
            {
                _ft232R.Dispose();
                _ft232R = null;
            }
        }

        public int GetVersion()
        {
            _buffer[0] = 1;
            _buffer[1] = 254;
            _ft232R.Write(_buffer, 0, 2);
            _readCount = _ft232R.Read(_buffer, 0, 5);
            checkAckReceived();
            // Only the first reply byte is checked as ACK; the second is returned as the version.
            return _buffer[1];
        }
        public void FlashRead(uint origin, byte[] dst, int dataCount)
        {
            _buffer[0] = 0x11;
            // The second byte is the complement of the first: 0x11 ^ 0xFF = 0xEE.
            _buffer[1] = 0xEE;
            _ft232R.Write(_buffer, 0, 2);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            // The address is sent big-endian, followed by the XOR of its four bytes; for
            // 0x0801F800 that is 08 01 F8 00, then F1.
            _buffer[0] = (byte)(origin >> 24);
            _buffer[1] = (byte)(origin >> 16);
            _buffer[2] = (byte)(origin >> 8);
            _buffer[3] = (byte)(origin >> 0);
            _buffer[4] = (byte)(_buffer[0] ^ _buffer[1] ^ _buffer[2] ^ _buffer[3]);
            _ft232R.Write(_buffer, 0, 5);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            // The length travels as dataCount - 1 in one byte, followed by its complement, so 1 to
            // 256 bytes map to 0 to 255.
            _buffer[0] = (byte)(dataCount - 1);
            _buffer[1] = (byte)(_buffer[0] ^ 0xFF);
            _ft232R.Write(_buffer, 0, 2);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            // dst must hold dataCount bytes; a single Read that returns fewer bytes than requested
            // is reported as missing data.
            _readCount = _ft232R.Read(dst, 0, (uint)dataCount);
            if (_readCount == 0)
            {
                throw new TimeoutException();
            }
            if (_readCount != dataCount)
            {
                throw new InvalidOperationException("Data missing");
            }
        }
        public byte[] FlashRead(uint origin, int dataCount)
        {
            var ret = new byte[dataCount];
            FlashRead(origin, ret, dataCount);
            return ret;
        }
        public void FlashWrite(uint origin, byte[] src, int dataCount)
        {
            _buffer[0] = 0x31;
            _buffer[1] = 0xCE;
            _ft232R.Write(_buffer, 0, 2);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            _buffer[0] = (byte)(origin >> 24);
            _buffer[1] = (byte)(origin >> 16);
            _buffer[2] = (byte)(origin >> 8);
            _buffer[3] = (byte)(origin >> 0);
            _buffer[4] = (byte)(_buffer[0] ^ _buffer[1] ^ _buffer[2] ^ _buffer[3]);
            _ft232R.Write(_buffer, 0, 5);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            _buffer[0] = (byte)(dataCount - 1);
            _ft232R.Write(_buffer, 0, 1);
            // Here the checksum is the XOR of the length byte and every data byte; for example,
            // two bytes 0x12 0x34 give 1 ^ 0x12 ^ 0x34 = 0x27.
            byte checksum = _buffer[0];
            for (int i = 0; i < dataCount; i++)
            {
                checksum ^= src[i];
            }
            _ft232R.Write(src, 0, (uint)dataCount);
            _buffer[0] = checksum;
            _ft232R.Write(_buffer, 0, 1);

            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();
        }
        public void FlashWrite(uint origin, byte[] src)
        {
            FlashWrite(origin, src, src.Length);
        }

        public void FlashPageErase(int pageNumber)
        {
            _buffer[0] = 0x44;
            _buffer[1] = 0xBB;
            _ft232R.Write(_buffer, 0, 2);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();

            // The page number goes as four bytes with only the low byte set. The last byte repeats
            // it because the XOR of 0, 0, 0 and the page is the page itself, so page 63 sends 0 0
            // 0 63 63.
            _buffer[0] = 0;
            _buffer[1] = 0;
            _buffer[2] = 0;
            _buffer[3] = (byte)pageNumber;
            _buffer[4] = _buffer[3];
            _ft232R.Write(_buffer, 0, 5);
            _readCount = _ft232R.Read(_buffer, 0, 1);
            checkAckReceived();
        }

        private void checkAckReceived()
        {
            // No reply byte within ReadTimeout is a timeout; any first byte other than ACK is
            // treated as NACK.
            if (_readCount == 0)
            {
                throw new TimeoutException();
            }
            if( _buffer[0] != BOOTLOADER_ACK)
            {
                throw new InvalidOperationException(ERROR_NACK);
            }
        }
    }
}

/*
 * Runs bootloader erase and write operations on a thread-pool task and reports progress in whole
 * percent. Create opens the device through Gd32Bootloader.Create, and every task drives that same
 * bootloader, so one task must finish before another starts.
 */
using System;
using System.Threading.Tasks;

namespace Pelronix.Tests.FtdiDesk
{
    public class Gd32Flasher : IDisposable
    {
        public const int FIRMWARE_ORIGIN = Gd32Bootloader.FLASH_ORIGIN;
        public const int DATA_ORIGIN = Gd32Bootloader.FLASH_DATA_ORIGIN;
        public const int FLASH_PAGE_SIZE = Gd32Bootloader.FLASH_PAGE_SIZE;

        private Gd32Bootloader _bootloader;

        private Gd32Flasher(Gd32Bootloader bootloader)
        {
            _bootloader = bootloader;
        }
        public void Dispose()
        {
            if (_bootloader != null)
            {
                _bootloader.Dispose();
                _bootloader = null;
            }
        }

        public static Gd32Flasher Create(FtdiInfo deviceInfo)
        {
            return new Gd32Flasher(Gd32Bootloader.Create(deviceInfo));
        }

        public Task EraseAsync(int pagesCount, IProgress<int> progress)
        {
            // Starts at page 0.
            return EraseAsync(0, pagesCount, progress);
        }
        public Task WriteAsync(byte[] data, IProgress<int> progress)
        {
            // Writes at the start of flash.
            return WriteAsync(FIRMWARE_ORIGIN, data, progress);
        }
        public Task EraseAsync(int startPage, int pagesCount, IProgress<int> progress)
        {
            return Task.Run(() =>
            {
                int progressPrev = 0;
                for (int i = 0; i < pagesCount; i++)
                {
                    _bootloader.FlashPageErase(startPage + i);
                    // Progress is reported only when the percentage rises; three pages report 33,
                    // 66 and 100. Zero pages skip the loop and report nothing.
                    int value = 100 * (i + 1) / pagesCount;
                    if (progress != null && value > progressPrev)
                    {
                        progressPrev = value;
                        progress.Report(progressPrev);
                    }
                }
            });
        }
        public Task WriteAsync(uint origin, byte[] data, IProgress<int> progress)
        {
            return Task.Run(() =>
            {
                byte[] buffer = new byte[Gd32Bootloader.MAX_PACKET_SIZE];
                int progressPrev = 0;
                for (int i = 0; i < data.Length;)
                {
                    // Data is written in packets of at most 256 bytes. For 600 bytes, packets of
                    // 256, 256 and 88 bytes go to origin, origin + 256 and origin + 512, reporting
                    // 42, 85 and 100.
                    int count = Math.Min(buffer.Length, data.Length - i);
                    Array.Copy(data, i, buffer, 0, count);
                    uint dst = (uint)(origin + i);
                    _bootloader.FlashWrite(dst, buffer, count);
                    i += count;
                    int value = 100 * (i) / data.Length;
                    if (progress != null && value > progressPrev)
                    {
                        progressPrev = value;
                        progress.Report(progressPrev);
                    }
                }
            });
        }
    }
}

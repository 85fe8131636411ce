/*
 * Tests the desk link, the firmware flasher and the link monitor against an emulated desk reached
 * through native FTD2XX entry points. Desk.Run installs a dispatcher-backed synchronization
 * context and resets the emulator to present, answering, no buttons, no probe and fixed ADC
 * readings, then restores the previous context. Link events are collected into a list, and
 * Desk.Until pumps the dispatcher so callbacks posted there run on the test thread while a
 * condition is rechecked. The emulator's switches simulate silence, stalled writes, unplugging and
 * new ADC values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Pelronix.Tests.FtdiDesk;
using Xunit;

namespace Pelronix.UnitTests
{
    /// <summary>The desk emulated by stubs/ftd2xx (its physical side) and a UI-like thread for the code that posts to one.</summary>
    static class Desk
    {
        [DllImport("FTD2XX.dll", EntryPoint = "desk_set_buttons")] public static extern int SetButtons(int state);
        [DllImport("FTD2XX.dll", EntryPoint = "desk_set_probe")] public static extern int SetProbe(int state);
        [DllImport("FTD2XX.dll", EntryPoint = "desk_set_adc")] public static extern int SetAdc(int x, int y, int sr1, int sr2);
        [DllImport("FTD2XX.dll", EntryPoint = "desk_set_present")] public static extern int SetPresent(int on);
        /// <summary>1: the desk drops what it is sent; 2: the chip takes no bytes either (writes time out); 0: it answers.</summary>
        [DllImport("FTD2XX.dll", EntryPoint = "desk_set_deaf")] public static extern int SetDeaf(int level);

        // Mono has no DispatcherSynchronizationContext: post to the dispatcher of the test's thread.
        class DispatcherContext : SynchronizationContext
        {
            /// <summary>
            /// Captured when the context is constructed on the test thread inside Run, so every
            /// Post queues work on that thread's dispatcher, which runs it only while Until pumps.
            /// </summary>
            readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
            public override void Post(SendOrPostCallback d, object state) =>
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => d(state)));
        }

        public static void Run(Action test)
        {
            ThreadPool.SetMinThreads(16, 16); // the desk's poll loops block pool threads
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DispatcherContext());
            // Every test starts from the same emulator state, whatever the previous test switched.
            SetPresent(1); SetDeaf(0); SetButtons(0); SetProbe(0); SetAdc(2048, 2048, 1000, 500);
            // Restoring in finally keeps this context from outliving the test, even when the test
            // fails or clears the context itself.
            try { test(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        /// <summary>Runs the dispatcher until the condition holds or the time is up.</summary>
        public static bool Until(Func<bool> done, int ms = 4000)
        {
            var watch = Stopwatch.StartNew();
            // Each pass pushes a nested frame that a 10 ms timer ends, so posted callbacks run
            // between checks; the final done() still reports a condition that turned true right at
            // the deadline.
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                var frame = new DispatcherFrame();
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(10) };
                timer.Tick += (s, e) => { timer.Stop(); frame.Continue = false; };
                timer.Start();
                Dispatcher.PushFrame(frame);
            }
            return done();
        }

        public static DeskLink Open(List<MessageReceivedEventArgs> messages)
        {
            var link = new DeskLink();
            // Subscribed before Open so messages raised while opening are collected too; Single()
            // requires exactly one listed desk.
            link.MessageReceived += (s, e) => messages.Add(e);
            link.Open(DeskLink.GetDevices().Single());
            return link;
        }
    }

    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because they all drive
    /// the same emulated desk.
    /// </summary>
    [Collection("Desk")]
    public class DeskTests
    {
        class Progress : IProgress<int>
        {
            public readonly List<int> Values = new List<int>();
            public void Report(int value) => Values.Add(value);
        }

        [Fact]
        public void DeskIsListedAndKeepsItsCalibration() => Desk.Run(() =>
        {
            var info = DeskLink.GetDevices().Single();
            Assert.Equal(("Mivalio", "Mivalio Updk FT-Link", 0x0403), (info.Manufacturer, info.Description, info.Vid));
            var messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                // While a link holds the desk, it is no longer listed.
                Assert.Empty(DeskLink.GetDevices());
                link.WriteCalibrationInfo(new DeskCalibrationInfo { SerialNumber = "UPDK-7", XMin = 100, XMax = 1120, YMin = 200, YMax = 2240, SRMin = 30, SRMax = 3000 });
            }
            // The new ADC values arrive between the two sessions, so the second link reports them
            // using the calibration it reads back.
            Desk.SetAdc(610, 4000, 1500, 500);
            messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                var c = link.CalibrationInfo;
                Assert.Equal(("UPDK-7", 100, 1120, 2240, 3000), (c.SerialNumber, c.XMin, c.XMax, c.YMax, c.SRMax));
                Assert.True(Desk.Until(() => messages.OfType<AdcReceivedEventArgs>().Any()));
                // Worked through: 255 * 510 / 1020 is 127.5, reported as 127; the Y reading 4000
                // lies above YMax 2240 and is held at 255.
                var adc = messages.OfType<AdcReceivedEventArgs>().Last();
                // X = 255 * (610 - 100) / 1020; Y beyond YMax; skin resistance over the 510 kOhm divider
                Assert.Equal(new int?[] { 127, 255, 255000 }, new[] { adc.X, adc.Y, adc.SkinResistance });
            }
        });

        [Fact]
        public void BlankDeskGivesDefaultValuesOnFirstOpen() => Desk.Run(() =>
        {
            // Erasing the data page removes the stored calibration, so the link has none and
            // reports raw values: X 100 stays 100, Y 300 is held at 255.
            using (var flasher = Gd32Flasher.Create(DeskLink.GetDevices().Single()))
                flasher.EraseAsync(Gd32Bootloader.FLASH_DATA_PAGE, 1, null).Wait();
            Desk.SetAdc(100, 300, 1000, 500);
            var messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                Assert.Null(link.CalibrationInfo);
                Assert.True(Desk.Until(() => messages.OfType<AdcReceivedEventArgs>().Any()));
                var adc = messages.OfType<AdcReceivedEventArgs>().Last();
                // uncalibrated: raw X and Y up to 255, skin resistance over the 510 kOhm divider
                Assert.Equal(new int?[] { 100, 255, 510000 }, new[] { adc.X, adc.Y, adc.SkinResistance });
            }
        });

        [Fact]
        public void CommandsAreAnsweredInTurn() => Desk.Run(() =>
        {
            var messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                // The commands go out back to back; the test waits only for the time reply and the
                // button event, then expects exactly one of each earlier answer.
                link.SetLed(true);
                link.GetFirmwareVersion();
                link.Ping(42);
                link.ResetTimer();
                link.GetTime();
                Desk.SetButtons((int)ButtonType.Green);
                Assert.True(Desk.Until(() => messages.OfType<GetTimeEventArgs>().Any() && messages.OfType<ButtonsReceivedEventArgs>().Any()));
                Assert.True(messages.OfType<LedReceivedEventArgs>().Single().State);
                Assert.Equal("2.5", messages.OfType<VersionReceivedEventArgs>().Single().Version);
                Assert.Equal(42, messages.OfType<PingEventArgs>().Single().UserData);
                Assert.Equal(ButtonType.Green, messages.OfType<ButtonsReceivedEventArgs>().Single().Buttons);
            }
        });

        [Fact]
        public void UnansweredCalibrationReadLeavesTheDeskFree() => Desk.Run(() =>
        {
            var info = DeskLink.GetDevices().Single();
            // The desk drops what it is sent, so the calibration read inside Open goes unanswered
            // and Open throws; the next link must still connect, so the failed open has to release
            // the device.
            Desk.SetDeaf(1);
            using (var link = new DeskLink())
                Assert.Throws<TimeoutException>(() => link.Open(info));
            Desk.SetDeaf(0);
            using (var link = Desk.Open(new List<MessageReceivedEventArgs>()))
                Assert.True(link.IsConnected);
        });

        [Fact]
        public void UnansweredCommandDoesNotHoldUpLaterOnes() => Desk.Run(() =>
        {
            var messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                // Only this command is unanswered; once the desk answers again, a ping must still
                // get through.
                Desk.SetDeaf(1);
                Assert.Throws<TimeoutException>(() => link.WriteCalibrationInfo(new DeskCalibrationInfo()));
                Desk.SetDeaf(0);
                link.Ping(42);
                Assert.True(Desk.Until(() => messages.OfType<PingEventArgs>().Any()));
            }
        });

        [Fact]
        public void StalledWriteDoesNotHoldUpLaterCommands() => Desk.Run(() =>
        {
            var messages = new List<MessageReceivedEventArgs>();
            using (var link = Desk.Open(messages))
            {
                Desk.SetDeaf(2);
                // At level 2 the chip takes no bytes, so SetLed runs on a pool thread and must
                // return within 2 seconds instead of blocking.
                Assert.True(Task.Run(() => link.SetLed(true)).Wait(2000));
                Desk.SetDeaf(0);
                link.Ping(42);
                Assert.True(Desk.Until(() => messages.OfType<PingEventArgs>().Any()));
            }
        });

        [Fact]
        public void LinkWithoutAContextRaisesItsMessages() => Desk.Run(() =>
        {
            // With no context, Until has nothing to pump, so the ping is awaited through a wait
            // handle set by the handler on whatever thread raises the event.
            SynchronizationContext.SetSynchronizationContext(null);
            var pinged = new ManualResetEventSlim();
            using (var link = new DeskLink())
            {
                link.MessageReceived += (s, e) => { if (e is PingEventArgs) pinged.Set(); };
                link.Open(DeskLink.GetDevices().Single());
                link.Ping(42);
                Assert.True(pinged.Wait(2000));
            }
        });

        [Fact]
        public void MonitorConnectsByItselfAndDropsASilentDesk() => Desk.Run(() =>
        {
            var monitor = new DeskLinkMonitor(new DeskLink());
            try
            {
                monitor.Start();
                Assert.True(Desk.Until(() => monitor.IsConnected));
                // Marking the desk absent simulates unplugging; the monitor must notice and then
                // reconnect by itself once the desk is present again.
                Desk.SetPresent(0);
                Assert.True(Desk.Until(() => !monitor.IsConnected));
                Desk.SetPresent(1);
                Assert.True(Desk.Until(() => monitor.IsConnected));
            }
            finally
            {
                monitor.Stop();
                monitor.Dispose();
            }
        });

        [Fact]
        public void FirmwareIsErasedAndWrittenThroughTheBootloader() => Desk.Run(() =>
        {
            // Each byte is i * 7 truncated to a byte, so neighbouring offsets differ and a
            // misplaced block would show.
            var firmware = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            var info = DeskLink.GetDevices().Single();
            Progress erase = new Progress(), write = new Progress();
            using (var flasher = Gd32Flasher.Create(info))
            {
                flasher.EraseAsync(1, erase).Wait();
                flasher.WriteAsync(firmware, write).Wait();
                flasher.EraseAsync(Gd32Bootloader.FLASH_DATA_PAGE, 1, null).Wait();
            }
            Assert.Equal(new[] { 100 }, erase.Values);
            // 256-byte blocks explain the write reports: 256, 512, 768 and 1000 of 1000 bytes give
            // 25, 51, 76 and 100 percent after truncation; the reads check the first block and the
            // last 232 bytes from offset 768.
            Assert.Equal(new[] { 25, 51, 76, 100 }, write.Values);
            using (var bootloader = Gd32Bootloader.Create(info))
            {
                Assert.Equal(firmware.Take(256), bootloader.FlashRead(Gd32Flasher.FIRMWARE_ORIGIN, 256));
                Assert.Equal(firmware.Skip(768), bootloader.FlashRead(Gd32Flasher.FIRMWARE_ORIGIN + 768, 232));
            }
            using (var link = Desk.Open(new List<MessageReceivedEventArgs>()))
                Assert.Null(link.CalibrationInfo);
        });
    }
}

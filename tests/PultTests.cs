/*
 * Drives the response-console classes against the desk reached through the Desk helper. WithDesk
 * runs each test inside Desk.Run and starts the monitor. Once the monitor connects as an FTDI USB
 * desk, it writes one calibration record and hands the monitor and its transport to the test body.
 * The monitor is disposed even when the body throws. Each test changes the desk's inputs through
 * Desk setters and polls with Desk.Until until a console class reports the change. The Desk
 * collection keeps xUnit from running these tests in parallel with others of that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelronix.Tests.FtdiDesk;
using Pelronix.Tests.Pult;
using Xunit;

namespace Pelronix.UnitTests
{
    /// <summary>The response console's classes on the FTDI desk, through UpdkDeskMonitor and FtdiDeskProxy.</summary>
    [Collection("Desk")]
    public class PultTests
    {
        static void WithDesk(Action<UpdkDeskMonitor, IDataTransport> test) => Desk.Run(() =>
        {
            var monitor = new UpdkDeskMonitor();
            try
            {
                monitor.Start();
                Assert.True(Desk.Until(() => monitor.IsConnected));
                Assert.Equal(UpdkDeskType.FtdiUsb, monitor.DeskType);
                // These limits are the ones the calibration readers must return in
                // RotariesAndSkinResistanceArriveCalibrated, and they shape the calibrated values
                // that test expects.
                monitor.GetFtdiUsbDevice().WriteCalibrationInfo(new DeskCalibrationInfo { SerialNumber = "UPDK-7", XMin = 100, XMax = 1120, YMin = 200, YMax = 2240, SRMin = 30, SRMax = 3000 });
                test(monitor, monitor.GetTransport());
            }
            finally
            {
                monitor.Dispose();
            }
        });

        /// <summary>
        /// Waits the whole time by polling a condition that never holds; the false result of Until
        /// is ignored.
        /// </summary>
        static void Wait(int ms) => Desk.Until(() => false, ms);

        [Fact]
        public void DeskIdentifiesItselfAndReportsPresses() => WithDesk((monitor, transport) =>
        {
            UsbDeviceInfo info = null;
            // Device info is re-read until a non-zero firmware version comes back, and only that
            // reading is compared.
            Assert.True(Desk.Until(() => (info = UsbDevice.GetDeviceInfo(transport)).FirmwareVersion != 0));
            Assert.Equal(("Mivalio Updk FT-Link", "UPDK-7", 0x0205), (info.DeviceName, info.SerialNumber, info.FirmwareVersion));

            var pressed = new List<ButtonPressedEventArgs>();
            using (var buttons = new PultButtons(transport))
            {
                buttons.ButtonPressed += (s, e) => pressed.Add(e);
                buttons.Start();
                // The pause before each press and the release in between let the two presses be
                // reported as separate events.
                Wait(300);
                Desk.SetButtons((int)ButtonType.White);
                Assert.True(Desk.Until(() => pressed.Count == 1));
                Desk.SetButtons(0);
                Wait(300);
                Desk.SetButtons((int)ButtonType.Red);
                Assert.True(Desk.Until(() => pressed.Count == 2));
            }
            // Each event carries the console button that corresponds to the raw ButtonType bit set
            // on the desk.
            Assert.Equal(new[] { PultButton.White, PultButton.Red }, pressed.Select(e => e.Button).ToArray());
            // the desk's timer restarts with the keys mode and on every press
            Assert.All(pressed, e => Assert.InRange(e.Time, 250, 3000));
        });

        [Fact]
        public void RotariesAndSkinResistanceArriveCalibrated() => WithDesk((monitor, transport) =>
        {
            // Four raw readings are set; with the calibration from WithDesk, the test expects the
            // rotaries as 127 and 255 and the skin resistance as 255000.
            Desk.SetAdc(610, 4000, 1500, 500);
            // With NotifyOnChange off, the test reads the values only through the ResistorsValues
            // property.
            using (var resistors = new PultResistors(transport) { NotifyOnChange = false })
            {
                resistors.Start();
                Assert.True(Desk.Until(() => resistors.ResistorsValues[0] == 127));
                Assert.Equal(new[] { 127, 255 }, resistors.ResistorsValues);
            }
            using (var gsr = new PultGsr(transport))
            {
                gsr.Start();
                Assert.True(Desk.Until(() => gsr.GsrValue == 255000));
            }
            // Both readers return the limits written in WithDesk, in the same order.
            var r = new PultResistorsCalibration(transport).GetResistorsCalibrationValues();
            Assert.Equal(new ushort[] { 100, 1120, 200, 2240 }, new[] { r.Lmn, r.Lmx, r.Rmn, r.Rmx });
            var g = new PultGsrCalibration(transport).GetGsrCalibrationValues();
            Assert.Equal(new ushort[] { 30, 3000 }, new[] { g.Min, g.Max });
        });

        [Fact]
        public void ProbeLedAndFlickerWork() => WithDesk((monitor, transport) =>
        {
            var messages = new List<MessageReceivedEventArgs>();
            // Subscribing on the raw FTDI device lets the test see the LED echo as a
            // LedReceivedEventArgs message, without a console class.
            monitor.GetFtdiUsbDevice().MessageReceived += (s, e) => messages.Add(e);
            using (var tremor = new PultTremor(transport))
            {
                tremor.Start();
                Desk.SetProbe(1);
                Assert.True(Desk.Until(() => tremor.Tepping));
            }

            new PultLed(transport).LedState = true;
            Assert.True(Desk.Until(() => messages.OfType<LedReceivedEventArgs>().Any(e => e.State)));

            var frequency = 0;
            using (var blink = new PultBlinkUp(transport))
            {
                // The stop frequency reported when green is pressed is expected in the range 11 to
                // 59.
                blink.ButtonPressed += (s, e) => frequency = e.StopFrequency;
                blink.Start();
                Wait(300);
                Desk.SetButtons((int)ButtonType.Green);
                Assert.True(Desk.Until(() => frequency != 0));
            }
            Assert.InRange(frequency, 11, 59);
        });

        [Fact]
        public void PultIsDisconnectedWhenTheDeskGoesAway() => WithDesk((monitor, transport) =>
        {
            DisconnectedEventArgs lost = null;
            using (var gsr = new PultGsr(transport))
            {
                gsr.Disconnected += (s, e) => lost = e;
                gsr.Start();
                // Removing the device while a reader runs should raise Disconnected with an
                // IOException, leave the monitor disconnected and close the transport.
                Desk.SetPresent(0);
                Assert.True(Desk.Until(() => lost != null));
                Assert.False(monitor.IsConnected);
                Assert.IsType<IOException>(lost.Exception);
                Assert.False(transport.IsOpen);

                // Bringing the device back reconnects the monitor and reopens the same transport
                // object, with no new WithDesk call.
                Desk.SetPresent(1);
                Assert.True(Desk.Until(() => monitor.IsConnected && transport.IsOpen));
            }
        });
    }
}

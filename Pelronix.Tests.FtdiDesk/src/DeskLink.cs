/*
 * Drives a desk device over an FTDI serial link. Open opens DeskSerial, then reads calibration
 * through DeskFlash on the same link, and marks the link connected only if that read succeeds.
 * Each command method builds a short frame of 'U', a length byte, the MessageType byte and an
 * optional payload, and hands it to DeskSerial.Send. Incoming messages are dropped while not
 * connected. ADC messages are converted in place by an AdcConverter that is rebuilt whenever the
 * calibration changes. MessageReceived is then raised directly, or posted to the synchronization
 * context captured at construction.
 */
using System;
using System.Collections.Generic;

namespace Pelronix.Tests.FtdiDesk
{
    /// <summary>
    /// Each button is one bit, so one value can carry several pressed buttons at once; for example,
    /// Red | Green is 5.
    /// </summary>
    [Flags]
    public enum ButtonType
    {
        None = 0,
        Red = 1 << 0,
        Yellow = 1 << 1,
        Green = 1 << 2,
        White = 1 << 3,
        Black = 1 << 4,
        Blue = 1 << 5,
    };

    /// <summary>
    /// These numbers travel as the third byte of each frame built below, after 'U' and the length
    /// byte.
    /// </summary>
    public enum MessageType
    {
        Buttons = 1,
        Adc = 2,
        Probe = 3,
        SweepComplete = 4,
        Led = 5,
        Sweep = 6,
        Version = 7,
        FlashOpStatus = 8,
        FlashErase = 9,
        FlashWrite = 10,
        FlashRead = 11,
        FlashData = 12,
        GetTime = 13,
        ResetTimer = 14,
        Ping = 15
    };

    public enum FlashOp
    {
        Unknown = 0,
        Erase = 1,
        Write = 2,
        Read = 3,
    }
    public enum FlashOpStatus
    {
        Unknown = 0,
        Ok = 1,
        DataSizeError = 2,
    }
    public enum SweepDirection
    {
        Off = 0,
        Increase = 1,
        Decrease = 2,
    }

    public class DeskLink : IDisposable
    {
        private DeskSerial _deskSerial = new DeskSerial();
        private DeskFlash _deskFlash;
        /// <summary>
        /// Captured in the constructor, so the thread that creates DeskLink decides where
        /// MessageReceived handlers run; null means they run on the receiving thread.
        /// </summary>
        private System.Threading.SynchronizationContext _syncContext;
        /// <summary>
        /// Built with no calibration until Open or WriteCalibrationInfo supplies one.
        /// </summary>
        private AdcConverter _adcConverter = AdcConverter.Create(null);
        private DeskCalibrationInfo _calibrationInfo;
        private bool _isConnected;

        public DeskLink()
        {
            _deskFlash = new DeskFlash(_deskSerial);
            _deskSerial.MessageReceived += onDeskSerialMessageReceived;
            _syncContext = System.Threading.SynchronizationContext.Current;
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public FtdiInfo FtdiInfo { get { return _deskSerial.FtdiInfo; } }
        public DeskCalibrationInfo CalibrationInfo
        {
            get { return _calibrationInfo; }
            private set
            {
                // The converter is rebuilt only when a different calibration is assigned.
                if (_calibrationInfo != value)
                {
                    _calibrationInfo = value;
                    _adcConverter = AdcConverter.Create(_calibrationInfo);
                }
            }
        }
        public event EventHandler IsConnectedChanged;
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (_isConnected != value)
                {
                    _isConnected = value;
                    IsConnectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Open(FtdiInfo deviceInfo)
        {
            if (deviceInfo == null) { throw new ArgumentNullException("deviceInfo"); }
            // A second Open while connected does nothing, even for another device.
            if (IsConnected) { return; }

            _deskSerial.Open(deviceInfo);
            try
            {
                CalibrationInfo = _deskFlash.ReadCalibrationInfo();
            }
            catch
            {
                // If the calibration read fails, the port is closed again before rethrowing, so
                // IsConnected stays false.
                _deskSerial.Close();
                throw;
            }
            IsConnected = true;
        }
        public void Close()
        {
            if (!IsConnected) { return; }

            _deskSerial.Close();
            IsConnected = false;
        }
        public void Dispose()
        {
            Close();
        }

        public static IEnumerable<FtdiInfo> GetDevices()
        {
            return DeskSerial.GetDevices();
        }

        public void SetLed(bool led)
        {
            // The length byte counts the type byte plus the payload: 2 here for type and LED
            // state, 1 in the commands with no payload.
            var message = new byte[] { (byte)'U', 2, (byte)MessageType.Led, (byte)(led ? 1 : 0) };
            _deskSerial.Send(message, MessageType.Led);
        }
        public void SetSweep(SweepDirection direction)
        {
            var message = new byte[] { (byte)'U', 2, (byte)MessageType.Sweep, (byte)direction };
            _deskSerial.Send(message, MessageType.Sweep);
        }
        public void GetTime()
        {
            var message = new byte[] { (byte)'U', 1, (byte)MessageType.GetTime };
            _deskSerial.Send(message, MessageType.GetTime);
        }
        public void ResetTimer()
        {
            var message = new byte[] { (byte)'U', 1, (byte)MessageType.ResetTimer };
            _deskSerial.Send(message, MessageType.ResetTimer);
        }
        public void Ping(byte userData)
        {
            var message = new byte[] { (byte)'U', 2, (byte)MessageType.Ping, userData };
            _deskSerial.Send(message, MessageType.Ping);
        }
        public void GetFirmwareVersion()
        {
            var message = new byte[] { (byte)'U', 1, (byte)MessageType.Version };
            _deskSerial.Send(message, MessageType.Version);
        }
        public void WriteCalibrationInfo(DeskCalibrationInfo info)
        {
            // Flash is written first; the cached calibration and converter change only if that
            // write does not throw.
            _deskFlash.WriteCalibrationInfo(info);
            CalibrationInfo = info;
        }

        private void onDeskSerialMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Messages arriving before Open finishes or after Close are dropped.
            if (!IsConnected) { return; }

            convertAdcData(e);

            if (_syncContext == null)
            {
                MessageReceived?.Invoke(this, e);
                return;
            }

            // Post is asynchronous, so the handler runs later on the captured context with this
            // same args object.
            _syncContext.Post((_) =>
            {
                MessageReceived?.Invoke(this, e);
            }, null);
        }

        private void convertAdcData(MessageReceivedEventArgs args)
        {
            // Only ADC messages are converted. Their args are cast to AdcReceivedEventArgs, and X,
            // Y and SkinResistance are filled from the raw fields before any handler sees them.
            if (args.Type != MessageType.Adc || _adcConverter == null) { return; }

            var adc = args as AdcReceivedEventArgs;
            adc.X = _adcConverter.ConvertX(adc.XRaw);
            adc.Y = _adcConverter.ConvertY(adc.YRaw);
            adc.SkinResistance = _adcConverter.ConvertSR(adc.SR1, adc.SR2);
        }
    }
}

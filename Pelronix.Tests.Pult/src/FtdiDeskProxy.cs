/*
 * Makes a DeskLink look like the byte transport of the pult. Write decodes pult requests into desk
 * calls or a ready response. Desk events arriving between polls are buffered as packets, and a
 * GETDATA command moves them into the response that Read drains. The mode set by the last mode
 * command decides which desk messages become packets. Open requires a connected desk, and a
 * reconnect resets the channel, reopens it and asks for the firmware version again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
    /// <summary>
    /// Канал пульта через стол FTDI: команды пульта выполняются командами стола,
    /// сообщения стола отдаются пакетами пульта (8 байт: 1, режим, данные)
    /// </summary>
    public class FtdiDeskProxy : IDataTransport
    {
        /// <summary>
        /// Must equal the stride PultBase uses to walk its read buffer, which is also 8.
        /// </summary>
        private const int DataPacketSize = 8;
        /// <summary>
        /// Only the newest eight packets are kept between GETDATA polls; older ones are dropped.
        /// </summary>
        private const int MaxPackets = 8;

        private readonly DeskLink _deskLink;
        private readonly Queue<byte[]> _packets = new Queue<byte[]>();
        /// <summary>
        /// Bytes waiting for Read. Each Read removes what it returned, so one response can be read
        /// in pieces.
        /// </summary>
        private byte[] _response = new byte[0];
        /// <summary>
        /// Major and minor bytes from the last version message; null until the desk reports its
        /// version.
        /// </summary>
        private byte[] _firmwareVersion;
        private byte _mode;
        /// <summary>
        /// Set by KEYS_START with a non-zero parameter. The desk timer is then reset at the start
        /// and after each new press, so each press time counts from the previous press.
        /// </summary>
        private bool _resetTimerOnPress;
        private bool _isOpen;

        public FtdiDeskProxy(DeskLink deskLink)
        {
            Check.NotNull(deskLink, "deskLink");
            _deskLink = deskLink;
            // Both subscriptions are undone in Dispose.
            _deskLink.IsConnectedChanged += onDeskIsConnectedChanged;
            _deskLink.MessageReceived += onDeskMessageReceived;
        }

        public bool IsOpen { get { return _isOpen; } }

        /// <summary>
        /// The instance argument is ignored; opening only requires the desk to be connected.
        /// </summary>
        public void Open(int instance = 0)
        {
            Check.OperationRequirements(_deskLink.IsConnected, ExceptionsMessages.NotConnected);
            _isOpen = true;
        }

        public void Close()
        {
            _isOpen = false;
            // Going back to STOP matches none of the packet cases, so later desk messages no
            // longer become packets.
            _mode = OpCodes.PULT_STOP;
            _packets.Clear();
            _response = new byte[0];
        }

        public void Dispose()
        {
            Close();
            _deskLink.IsConnectedChanged -= onDeskIsConnectedChanged;
            _deskLink.MessageReceived -= onDeskMessageReceived;
        }

        public int Read(byte[] data, int size)
        {
            checkCanTransfer(data, size);

            // Returns fewer bytes when the response is shorter, or zero when it is empty. For
            // example, a 16-byte response read with size 10 yields 10 bytes now and 6 on the next
            // call.
            int count = Math.Min(size, _response.Length);
            Array.Copy(_response, data, count);
            _response = _response.Skip(count).ToArray();
            return count;
        }

        /// <summary>
        /// A one-byte write is an information request whose answer replaces the response. Any other
        /// write is a command, with its code in data[1] and a big-endian parameter in data[2..3].
        /// For example, [2, 7, 0, 1, 0] gives code 7 and parameter 1, which turns the LED on.
        /// </summary>
        public void Write(byte[] data, int size)
        {
            checkCanTransfer(data, size);

            // 1 байт - запрос сведений об устройстве, 5 байт - команда [2, код, параметр (старший, младший), 0]
            if (size == 1)
                _response = getInformation(data[0]);
            else
                runCommand(data[1], (ushort)((data[2] << 8) | data[3]));
        }

        private void checkCanTransfer(byte[] data, int size)
        {
            Check.NotNull(data, "data");
            // The buffer must hold at least size bytes, and the channel must be open before the
            // desk connection is checked.
            Check.ValueRequirements(data.Length >= size, "data");
            Check.OperationRequirements(IsOpen, ExceptionsMessages.TransportClosed);

            // стол отключен: пульт увидит обрыв как ошибку ввода-вывода
            if (!_deskLink.IsConnected)
                throw new IOException(ExceptionsMessages.NotConnected);
        }

        private byte[] getInformation(byte request)
        {
            switch (request)
            {
                case InformationRequests.DeviceName:
                    // The device name is the FTDI description string, encoded as ASCII.
                    return Encoding.ASCII.GetBytes(_deskLink.FtdiInfo.Description);
                case InformationRequests.FirmwareVersion:
                    // Empty until the desk has reported its firmware version.
                    return _firmwareVersion ?? new byte[0];
                case InformationRequests.SerialNumber:
                    // Without calibration data the serial number is empty.
                    return Encoding.ASCII.GetBytes(_deskLink.CalibrationInfo?.SerialNumber ?? string.Empty);
                default:
                    // Unknown request codes answer with no bytes.
                    return new byte[0];
            }
        }

        private void runCommand(byte command, ushort parameter)
        {
            // Without stored calibration, a default DeskCalibrationInfo supplies the values
            // returned below.
            var calibration = _deskLink.CalibrationInfo ?? new DeskCalibrationInfo();

            switch (command)
            {
                case OpCodes.PULT_GETDATA:
                    // Joins all buffered packets, at most 8 × 8 = 64 bytes, and empties the buffer
                    // so each packet is delivered once.
                    _response = _packets.SelectMany(packet => packet).ToArray();
                    _packets.Clear();
                    break;

                case OpCodes.PULT_BIGLED_SET:
                    // Any non-zero parameter turns the LED on.
                    _deskLink.SetLed(parameter != 0);
                    break;

                // стол калибруется сервисной программой (DeskLink.WriteCalibrationInfo), здесь только чтение
                case OpCodes.PULT_RESISTORS_CALIBRATE:
                case OpCodes.PULT_GSR_CALIBRATE:
                case OpCodes.PULT_TREMOR_CALIBRATE:
                    break;

                case OpCodes.PULT_RESISTORS_GETCALIBRATE:
                    // Four values as 16-bit words in BitConverter byte order, 8 bytes in all.
                    _response = toUInt16Bytes(calibration.XMin, calibration.XMax, calibration.YMin, calibration.YMax);
                    break;

                case OpCodes.PULT_GSR_GETCALIBRATE:
                    // Two 16-bit words, 4 bytes in all.
                    _response = toUInt16Bytes(calibration.SRMin, calibration.SRMax);
                    break;

                // Answers 16 zero bytes, which is eight zero words.
                case OpCodes.PULT_TREMOR_GETCALIBRATE:
                    // у стола нет датчика тремора
                    _response = new byte[8 * sizeof(ushort)];
                    break;

                // Leaving a sweep mode turns the sweep off before the new mode starts, so
                // repeating the same sweep command restarts the sweep.
                default:
                    // смена режима: стоп, кнопки, резисторы, теппинг/тремор, мелькания, КГР
                    if (_mode == OpCodes.PULT_BIGLED_UP || _mode == OpCodes.PULT_BIGLED_DOWN)
                        _deskLink.SetSweep(SweepDirection.Off);

                    // Every code not listed above becomes the new mode, and packets from the
                    // previous mode are discarded.
                    _mode = command;
                    _packets.Clear();
                    // For example, KEYS_START with parameter 1 resets the timer now; with
                    // parameter 0 the timer keeps running.
                    _resetTimerOnPress = command == OpCodes.PULT_KEYS_START && parameter != 0;

                    if (_resetTimerOnPress)
                        _deskLink.ResetTimer();
                    else if (command == OpCodes.PULT_BIGLED_UP)
                        _deskLink.SetSweep(SweepDirection.Increase);
                    else if (command == OpCodes.PULT_BIGLED_DOWN)
                        _deskLink.SetSweep(SweepDirection.Decrease);
                    break;
            }
        }

        private void onDeskIsConnectedChanged(object sender, EventArgs e)
        {
            // Only a change to connected is handled here. Losing the desk shows up later as an
            // IOException from checkCanTransfer.
            if (!_deskLink.IsConnected)
                return;

            // Close followed by Open reopens the channel even if it was never opened, and resets
            // the mode and buffers.
            Close();
            Open();
            // The old value is cleared first, so a stale version is not reported while the new one
            // is requested.
            _firmwareVersion = null;
            _deskLink.GetFirmwareVersion();
        }

        private void onDeskMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            switch (e)
            {
                case VersionReceivedEventArgs version:
                    // Only major and minor are kept, each cast to a byte; for example, "2.5.1"
                    // gives {2, 5}.
                    var value = Version.Parse(version.Version);
                    _firmwareVersion = new[] { (byte)value.Major, (byte)value.Minor };
                    break;

                case ButtonsReceivedEventArgs buttons when _mode == OpCodes.PULT_KEYS_START:
                    // Keeps only buttons that are newly down since the previous message; releases
                    // and held buttons produce no packet.
                    var pressed = buttons.Buttons & ~buttons.ButtonsPrev;
                    if (pressed == ButtonType.None)
                        break;

                    // биты кнопок стола и пульта различаются, имена совпадают
                    var button = (PultButton)Enum.Parse(typeof(PultButton), pressed.ToString());
                    // Packet data is the button code, a zero byte, then the desk tick count as a
                    // 4-byte int. For example, 300 ticks give 2C 01 00 00 on a little-endian
                    // machine.
                    addPacket(new[] { (byte)button, (byte)0 }.Concat(BitConverter.GetBytes((int)buttons.Ticks)));

                    if (_resetTimerOnPress)
                        _deskLink.ResetTimer();
                    break;

                case AdcReceivedEventArgs adc when _mode == OpCodes.PULT_RESISTORS_START && adc.X.HasValue && adc.Y.HasValue:
                    // X and Y are cast to byte, so only their low bytes are kept.
                    addPacket(new[] { (byte)adc.X.Value, (byte)adc.Y.Value });
                    break;

                case AdcReceivedEventArgs adc when _mode == OpCodes.PULT_GSR_START && adc.SkinResistance.HasValue:
                    // Two zero bytes, then the skin resistance as a 4-byte unsigned int.
                    addPacket(new byte[2].Concat(BitConverter.GetBytes((uint)adc.SkinResistance.Value)));
                    break;

                case ProbeReceivedEventArgs probe when _mode == OpCodes.PULT_TEPPING_START:
                    // The probe state goes into data byte 3, which is packet byte 5.
                    addPacket(new byte[] { 0, 0, 0, (byte)(probe.Probe ? 1 : 0) });
                    break;

                case SweepCompleteReceivedEventArgs sweep when _mode == OpCodes.PULT_BIGLED_UP || _mode == OpCodes.PULT_BIGLED_DOWN:
                    // The final frequency is cast to a single byte.
                    addPacket(new[] { (byte)sweep.FinalFreq });
                    break;
            }
        }

        private void addPacket(IEnumerable<byte> data)
        {
            var packet = new byte[DataPacketSize];
            packet[0] = 1;
            packet[1] = _mode;
            // Data beyond six bytes is dropped and shorter data leaves zeros. For example, a sweep
            // packet is [1, mode, f, 0, 0, 0, 0, 0].
            data.Take(DataPacketSize - 2).ToArray().CopyTo(packet, 2);

            // When the queue holds MaxPackets, the oldest packet is dropped to make room.
            if (_packets.Count == MaxPackets)
                _packets.Dequeue();
            _packets.Enqueue(packet);
        }

        private static byte[] toUInt16Bytes(params int[] values)
        {
            // Each int is cast to ushort, keeping its low 16 bits; for example, 70000 becomes
            // 4464.
            return values.SelectMany(value => BitConverter.GetBytes((ushort)value)).ToArray();
        }

        /// <summary>
        /// Request codes for the one-byte information write.
        /// </summary>
        private static class InformationRequests
        {
            public const byte DeviceName = 0;
            public const byte FirmwareVersion = 1;
            public const byte SerialNumber = 3;
        }

        /// <summary>
        /// Command codes read from byte 1 of a command write.
        /// </summary>
        private static class OpCodes
        {
            public const byte PULT_STOP = 0;
            public const byte PULT_GETDATA = 1;
            public const byte PULT_KEYS_START = 2;
            public const byte PULT_RESISTORS_START = 3;
            public const byte PULT_RESISTORS_CALIBRATE = 4;
            public const byte PULT_RESISTORS_GETCALIBRATE = 5;
            public const byte PULT_TEPPING_START = 6;
            public const byte PULT_BIGLED_SET = 7;
            public const byte PULT_BIGLED_UP = 8;
            public const byte PULT_BIGLED_DOWN = 9;
            public const byte PULT_GSR_START = 10;
            public const byte PULT_GSR_CALIBRATE = 12;
            public const byte PULT_GSR_GETCALIBRATE = 13;
            public const byte PULT_TREMOR_CALIBRATE = 14;
            public const byte PULT_TREMOR_GETCALIBRATE = 15;
        }
    }
}

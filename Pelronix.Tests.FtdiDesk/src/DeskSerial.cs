/*
 * Talks to the desk over an FT232R link. Open starts a background task that sleeps POLL_MS, drains
 * the device's receive buffer, reassembles packets, turns each one into typed event args and
 * raises MessageReceived. Outgoing requests go through a queue in which only the head has been
 * written to the device. The head is removed and the next request written when a message of its
 * expected response type arrives, or when SendSync gives up on it. SendSync and
 * CreateResponseWaiter let callers block for a reply of one message type. Queue access and queued
 * writes share _syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelronix.Tests.FtdiDesk
{
    class DeskSerial : IDisposable
    {
        internal static readonly string MANUFACTURER = "Mivalio";
        internal static readonly string DESCRIPTION = "Mivalio Updk FT-Link";

        private const int MAX_PACKET_SIZE = 0xFF;

        private const int POLL_MS = 15;
        private CancellationTokenSource _cancellationSource;
        private Task _pollTask;
        /// <summary>
        /// Reassembly buffer. _rxLength counts the bytes gathered for the current packet.
        /// _packetSize is the expected total, 0 until the header is complete. _headerSize starts at
        /// one type byte and becomes 4 for FlashData.
        /// </summary>
        private byte[] _rxBuffer = new byte[MAX_PACKET_SIZE];
        private int _rxLength = 0;
        private int _packetSize = 0;
        private int _headerSize = sizeof(byte);
        private bool _isOpen;

        private Ft232R _ft232R = new Ft232R();

        private Queue<TmtMessage> _tmtMessages = new Queue<TmtMessage>();
        private object _syncRoot = new object();

        public DeskSerial()
        {
        }

        public FtdiInfo FtdiInfo { get; private set; }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public event EventHandler<EventArgs> IsOpenChanged;

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (value != _isOpen)
                {
                    _isOpen = value;
                    IsOpenChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public static IEnumerable<FtdiInfo> GetDevices()
        {
            // Keeps only the FTDI devices whose manufacturer and description strings match this
            // desk's.
            return Ft232R.GetDevices().Where(info => info.Manufacturer == MANUFACTURER && info.Description == DESCRIPTION);
        }

        public void Dispose()
        {
            Close();
        }

        public void Open(FtdiInfo deviceInfo)
        {
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            // Opening an already open link keeps the current device, even when deviceInfo names
            // another.
            if (_isOpen)
                return;

            // Partial packets and queued requests left from an earlier session are dropped before
            // the new device is used.
            resetRcv();
            _tmtMessages.Clear();

            // открываем устройство
            try
            {
                _ft232R.Open(deviceInfo);
            }
            catch
            {
                // The exception reaches the caller, and IsOpen stays false.
                _ft232R.Close();
                throw;
            }

            // запускаем мониторинг
            _cancellationSource = new CancellationTokenSource();
            _pollTask = Task.Run(() => dataPoll(_cancellationSource.Token), _cancellationSource.Token);

            FtdiInfo = deviceInfo;
            IsOpen = true;
        }

        public void Close()
        {
            if (!_isOpen)
                return;

            _cancellationSource.Cancel();
            // Waits at most two poll periods for the task to see the cancellation before the
            // device is closed.
            _pollTask.Wait(POLL_MS * 2);
            _ft232R.Close();
            FtdiInfo = null;
            IsOpen = false;
        }

        /// <summary>
        /// Returns without waiting for a reply. Example: request A, expecting FlashOpStatus, is
        /// written at once. Request B, expecting Version and sent meanwhile, waits in the queue
        /// until a FlashOpStatus message arrives and tmtNextMessage writes it.
        /// </summary>
        public void Send(byte[] data, MessageType responseType)
        {
            if (!_isOpen)
                throw new InvalidOperationException("Device closed");

            var tmtMessage = new TmtMessage(data, responseType);

            lock (_syncRoot)
            {
                // ставим в очередь сообщений
                _tmtMessages.Enqueue(tmtMessage);

                // если однишка - шлем сразу
                if (_tmtMessages.Count == 1)
                {
                    try
                    {
                        _ft232R.Write(data, 0, (uint)data.Length);
                    }
                    catch (Exception)
                    {
                        // A failed write drops every queued request without raising; a SendSync
                        // caller then just times out.
                        _tmtMessages.Clear();
                        return;
                    }
                }
            }
        }

        public MessageReceivedEventArgs SendSync(byte[] data, MessageType responseType, int timeout = 50)
        {
            if (!_isOpen)
                throw new InvalidOperationException("Device closed");

            // The waiter subscribes before the request is written, so a reply that arrives before
            // waiter() starts is still captured. It matches on message type alone, not on which
            // request a reply answers.
            var waiter = CreateResponseWaiter(responseType, timeout);
            Send(data, responseType);
            var response = waiter();

            lock (_syncRoot)
            {
                // ответа нет - снимаем сообщение с головы очереди и шлем следующее
                if (response == null && _tmtMessages.Count > 0 && _tmtMessages.Peek().Data == data)
                    tmtNextMessage(new MessageReceivedEventArgs(responseType));
            }
            return response;
        }

        /// <summary>
        /// Call the returned function once. It blocks for up to timeout milliseconds, then disposes
        /// the event and unsubscribes, and returns the captured reply or null.
        /// </summary>
        public Func<MessageReceivedEventArgs> CreateResponseWaiter(MessageType message, int timeout = 50)
        {
            MessageReceivedEventArgs response = null;

            var waitEvent = new AutoResetEvent(false);
            EventHandler<MessageReceivedEventArgs> action = (o, e) =>
            {
                if (e.Type == message)
                {
                    response = e;
                    try
                    {
                        waitEvent.Set();
                    }
                    catch (ObjectDisposedException)
                    {
                        // ожидание уже завершено
                    }
                }
            };

            MessageReceived += action;

            return () =>
            {
                waitEvent.WaitOne(timeout);
                waitEvent.Dispose();
                MessageReceived -= action;
                return response;
            };
        }

        /// <summary>
        /// Each pass sleeps POLL_MS, then reads for as long as the device reports waiting bytes.
        /// Because the partial-packet state lives in fields, one packet can span several inner
        /// passes and several polls: header bytes first, then body bytes.
        /// </summary>
        private unsafe void dataPoll(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // ждем
                    Task.Delay(POLL_MS, ct).Wait(ct);
                    while (true)
                    {
                        // запрашиваем наличие данных в буфере чтения
                        uint availableBytes = _ft232R.GetBytesToRead();
                        if (availableBytes == 0)
                            break;

                        fixed (byte* pBuffer = _rxBuffer)
                        {
                            // читаем заголовок пакета
                            if (_rxLength < _headerSize)
                                readPacketHeader(pBuffer, availableBytes);

                            // дочитываем остаток сообщения
                            if (_rxLength >= _headerSize && readPacketData(pBuffer, availableBytes))
                            {
                                // если нужно - порожденное сообщение
                                var e = createMessageReceivedEventArgs(pBuffer);

                                // наступил конец пакета - сбрасываем состояние приемного буфера
                                if (e != null)
                                {
                                    // стгенерим сообщение
                                    MessageReceived?.Invoke(this, e);

                                    // если необходимо отправим следующее ожидающее ответа сообщение
                                    tmtNextMessage(e);
                                }

                                // The reset also runs after packets that produced no event args,
                                // so the next byte is read as a new type.
                                resetRcv();
                            }
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    break;
                }
                catch
                {
                    // Any other failure discards the partial packet, and the loop keeps going
                    // until cancellation is requested.
                    resetRcv();
                }
            }
        }

        private void resetRcv()
        {
            _packetSize = 0;
            _rxLength = 0;
            _headerSize = sizeof(byte);
        }

        /// <summary>
        /// Reads no more than the packet still needs and the device holds, appending at _rxLength.
        /// Returns the count actually read, which can be smaller.
        /// </summary>
        private int readRemainBytes(int remainBytes, uint bytesAvailable)
        {
            long bytesToRead = Math.Min(remainBytes, bytesAvailable);

            int read = (int)_ft232R.Read(_rxBuffer, (uint)_rxLength, (uint)bytesToRead);

            return read;
        }

        /// <summary>
        /// FlashData trace: the first byte is read and _headerSize becomes 4, but only 1 byte is
        /// held, so _packetSize stays 0 and the caller skips the body. The next pass reads 3 more
        /// bytes, the header is complete, and _packetSize becomes 4 + DataLength. For Adc the
        /// 1-byte header is complete at once and _packetSize becomes 9.
        /// </summary>
        private unsafe void readPacketHeader(byte* pBuffer, uint availableBytes)
        {
            _rxLength += readRemainBytes(_headerSize - _rxLength, availableBytes);

            // еще не получили весь заголовок пакета
            if (_rxLength != _headerSize)
                return;

            // проверяем корректность заголовка
            var message = (MessageType)pBuffer[0];
            if (!DeskMessages.IsValidMessageType(message))
            {
                // сбрасываем накопленное состояние чтения
                resetRcv();
                return;
            }

            //корректируем ожидаемый размер заголовка (для сообщений с динамическойой длиной)
            _headerSize = DeskMessages.GetHeaderSize(message);

            // заголовок полный - можно определить размер всего сообщения
            if (_headerSize == _rxLength)
            {
                // определим размер сообщения
                _packetSize = DeskMessages.GetMessageSize(pBuffer);

                // не удалось определить размер пакета - сбрасываем состояние
                if (_packetSize <= 0)
                    resetRcv();
            }
        }

        private unsafe bool readPacketData(byte* pBuffer, uint bytesAvailable)
        {
            // With _packetSize 9 and 1 byte held, at most 8 more bytes are read. Returns true only
            // once the whole packet is in.
            _rxLength += readRemainBytes(_packetSize - _rxLength, bytesAvailable);

            return _rxLength == _packetSize;
        }

        /// <summary>
        /// Messages of other types, such as ADC reports the desk sends on its own, leave the queue
        /// alone. Only a message matching the head's expected type advances it.
        /// </summary>
        private void tmtNextMessage(MessageReceivedEventArgs e)
        {
            if (!_isOpen)
                return;

            lock (_syncRoot)
            {
                if (_tmtMessages.Count == 0)
                    return;

                var head = _tmtMessages.Peek();
                if (head.ResponseType == e.Type)
                {
                    // удаляем из очереди
                    _tmtMessages.Dequeue();

                    if (_tmtMessages.Count > 0)
                    {
                        // запрашиваем следующее сообщение из очереди
                        var tmtMessage = _tmtMessages.Peek();

                        try
                        {
                            // отправляем следующее сообщение из очереди
                            _ft232R.Write(tmtMessage.Data, 0, (uint)tmtMessage.Data.Length);
                        }
                        catch (Exception)
                        {
                            _tmtMessages.Clear();
                            return;
                        }
                    }
                }
            }
        }

        private unsafe MessageReceivedEventArgs createMessageReceivedEventArgs(byte* pBuffer)
        {
            var message = (MessageType)pBuffer[0];
            switch (message)
            {
                case MessageType.Buttons:
                    return new ButtonsReceivedEventArgs(*((DeskMessages.Buttons *)pBuffer));

                case MessageType.Adc:
                    return new AdcReceivedEventArgs(*((DeskMessages.Adc*)pBuffer));

                case MessageType.Probe:
                    return new ProbeReceivedEventArgs(*((DeskMessages.Probe*)pBuffer));

                case MessageType.SweepComplete:
                    return new SweepCompleteReceivedEventArgs(*((DeskMessages.SweepComplete*)pBuffer));

                case MessageType.Led:
                    return new LedReceivedEventArgs(*((DeskMessages.Led*)pBuffer));

                case MessageType.Sweep:
                    return new SweepReceivedEventArgs(*((DeskMessages.Sweep*)pBuffer));

                case MessageType.Version:
                    return new VersionReceivedEventArgs(*((DeskMessages.Version*)pBuffer));

                case MessageType.FlashOpStatus:
                    return new FlashOpStatusEventArgs(*((DeskMessages.FlashOpStatus*)pBuffer));

                case MessageType.FlashData:
                    var dataPacket = *((DeskMessages.FlashDataHeader*)pBuffer);
                    // The payload starts after the 4-byte header. DataLength bytes are copied out,
                    // so the event does not point into the reused receive buffer.
                    var data = new byte[dataPacket.DataLength];
                    System.Runtime.InteropServices.Marshal.Copy((IntPtr)(pBuffer + sizeof(DeskMessages.FlashDataHeader)), data, 0, dataPacket.DataLength);

                    return new FlashDataEventArgs(dataPacket, data);

                case MessageType.Ping:
                    return new PingEventArgs(*((DeskMessages.PingMessage *)pBuffer));

                case MessageType.GetTime:
                    return new GetTimeEventArgs(*((DeskMessages.TimeMessage*)pBuffer));

                case MessageType.ResetTimer:
                    return new ResetTimerEventArgs(*((DeskMessages.TimeMessage*)pBuffer));
            }

            // Types without a case yield null, and the packet is then discarded without an event.
            return null;
        }

        /// <summary>
        /// A queued request: the bytes to write and the message type whose arrival completes it.
        /// </summary>
        private class TmtMessage
        {
            public TmtMessage(byte[] data, MessageType responseType)
            {
                Data = data;
                ResponseType = responseType;
            }
            public byte[] Data { get; }
            public MessageType ResponseType { get; }
        }
    }
}

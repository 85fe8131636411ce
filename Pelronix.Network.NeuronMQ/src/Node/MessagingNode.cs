/*
 * Moves messages between a local IMessageQueue and a broker each time its exchange policy fires. A
 * trigger starts at most one background run at a time. Each run opens a fresh proxy and session
 * under the configured node name, posts all Outgoing messages, pulls every message the broker
 * holds for this node into Incoming, and then closes the session. IsBusy, guarded by _syncRoot,
 * keeps runs from overlapping. Dispose cancels the token, so new runs are refused and a current
 * run stops between messages.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Pelronix.Network.NeuronMQ.Node
{
    public class MessagingNode : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Cancelled once by Dispose. runMessagesLoop reads it to refuse new runs, and both
        /// transfer loops check it before each message.
        /// </summary>
        private CancellationTokenSource _cancellationSource = new CancellationTokenSource();
        private object _syncRoot = new object();

        private IMessagesExchangePolitic _messagesExchangePolitic;

        private Task _messagesLoopTask;

        private bool _disposed;

        #endregion Private fields

        #region Constructors

        public MessagingNode(NodeConfiguration configuration, IMessageQueue messageQueue)
        {
            checkConfiguration(configuration);
            Configuration = configuration;
            MessageQueue = messageQueue;
            // PollPeriod is in seconds; the default 30 gives a 30000 ms timer interval.
            _messagesExchangePolitic = new PeriodicMessageExchangePolitic(
                                            TimeSpan.FromSeconds(configuration.PollPeriod));
            // Timer events arrive on pool threads, so runMessagesLoop can be entered concurrently;
            // it serialises through _syncRoot.
            _messagesExchangePolitic.PerformMessagesExchange += (o, e ) => runMessagesLoop();
        }

        public MessagingNode(NodeConfiguration configuration,
                             IMessageQueue messageQueue,
                             IMessagesExchangePolitic messagesExchangePolitic)
        {
            checkConfiguration(configuration);
            Configuration = configuration;
            MessageQueue = messageQueue;

            _messagesExchangePolitic = messagesExchangePolitic;
            _messagesExchangePolitic.PerformMessagesExchange += (o, e) => runMessagesLoop();
        }
        #endregion Constructors

        #region Public fields

        public bool IsBusy { get; private set; }
        public IMessageQueue MessageQueue { get; }
        public NodeConfiguration Configuration { get; }

        #endregion Public fields

        #region Public Methods
        /// <summary>
        /// Nothing is exchanged until this is called; the constructors only subscribe to the
        /// policy.
        /// </summary>
        public void Start()
        {
            _messagesExchangePolitic.Start();
        }

        #endregion Public Methods

        #region Private Methods
        public void Dispose()
        {
            if (!_disposed)
            {
                // Only a PeriodicMessageExchangePolitic is stopped here. Any other policy may keep
                // firing, but runMessagesLoop ignores triggers once cancellation is set.
                _cancellationSource.Cancel();
                (_messagesExchangePolitic as PeriodicMessageExchangePolitic)?.Stop();
                _disposed = true;
            }
        }

        private void runMessagesLoop()
        {
            lock (_syncRoot)
            {
                // A trigger that arrives while a run is active is dropped rather than queued, so
                // messages added meanwhile wait for the next trigger.
                if (!IsBusy && !_cancellationSource.IsCancellationRequested)
                {
                    IsBusy = true;
                    // IsBusy is cleared only by closeSession at the end of messagesLoop.
                    _messagesLoopTask = Task.Run(() => messagesLoop(_cancellationSource.Token));
                }
            }
        }

        private void messagesLoop(CancellationToken ct)
        {
            // _serviceProxy is a field, but only one run uses it at a time because of IsBusy.
            // createServiceProxy returns null when construction fails, and openSession then
            // reports false.
            _serviceProxy = createServiceProxy();
            if (openSession())
            {
                try
                {
                    Message message = null;
                    // Each message is removed locally only after PostMessage returns, so a failed
                    // post leaves it at the head for the next run. The first exception ends both
                    // loops.
                    while (!ct.IsCancellationRequested &&
                                (message = MessageQueue.GetFirst(MessageDirection.Outgoing)) is object)
                    {
                        _serviceProxy.ServiceChannel.PostMessage(message);
                        MessageQueue.RemoveFirst(MessageDirection.Outgoing);
                    }

                    message = null;
                    while (!ct.IsCancellationRequested &&
                                (message = _serviceProxy.ServiceChannel.GetFirst()) is object)
                    {
                        MessageQueue.Add(message, MessageDirection.Incoming);
                        _serviceProxy.ServiceChannel.RemoveFirst();
                    }
                }
                catch (Exception) { }
            }
            // Runs whether or not the session opened, so IsBusy is reset and the next trigger can
            // start a new run.
            closeSession();
        }

        private BrokerServiceProxy createServiceProxy()
        {
            // Both timeouts come from configuration in seconds; the default 10 gives 10 seconds
            // each.
            NetTcpBinding binding = new NetTcpBinding()
            {
                OpenTimeout = TimeSpan.FromSeconds(Configuration.OpenTimeout),
                SendTimeout = TimeSpan.FromSeconds(Configuration.SendTimeout),
                HostNameComparisonMode = HostNameComparisonMode.WeakWildcard
            };
            // Matches the broker's binding, which also sets SecurityMode.None; both ends must
            // agree for the channel to open.
            binding.Security.Mode = SecurityMode.None;

            try
            {
                return new BrokerServiceProxy(binding, Configuration.GetEndpointAddress());
            }
            catch (Exception)
            {
                return null;
            }
        }

        private BrokerServiceProxy _serviceProxy;

        private bool openSession()
        {
            if (_serviceProxy is object)
            {
                try
                {
                    _serviceProxy.Open();
                    _serviceProxy.ServiceChannel.StartSession(Configuration.Name);
                }

                catch (Exception) { }
            }
            // True only when a proxy exists and reached Opened; errors from Open or StartSession
            // are discarded above.
            return _serviceProxy?.State == CommunicationState.Opened;
        }

        private void closeSession()
        {
            if (_serviceProxy is object)
            {
                // SessionComplete is attempted only on an opened channel. Abort then tears the
                // proxy down without a Close handshake, and clearing the field lets the next run
                // build a new one.
                if (_serviceProxy.State == CommunicationState.Opened)
                {
                    try
                    {
                        _serviceProxy.ServiceChannel.SessionComplete();
                    }
                    catch (Exception) { }
                }
                _serviceProxy.Abort();
                _serviceProxy = null;
            }
            IsBusy = false;
        }

        private void checkConfiguration(NodeConfiguration connectionParameters)
        {
            // Rejects a null configuration, or one with an empty Name or ServiceIp, before any
            // field is set.
            if (connectionParameters is null || !connectionParameters.IsValid)
            {
                throw new System.ArgumentException("NodeConfiguration");
            }
        }
        #endregion Private Methods
    }
}

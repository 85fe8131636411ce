/*
 * Polls Windows WMI for a PnP device whose id contains both the vid and pid strings, and reports
 * changes through IsConnected. The timer is created stopped; Start schedules the first poll after
 * a delay and then one every 500 ms. Results go to the SynchronizationContext captured at
 * construction through Post, or are set directly on the timer thread if there was none. Ticks and
 * Dispose share _syncRoot, so Dispose waits for a running query and later ticks exit.
 */
using System;
using System.Linq;

namespace Pelronix.Tests.Pult
{
    public class UsbDeviceMonitor : IDisposable
    {
        private const int POLL_PERIOD = 500; 
        
        private System.Threading.SynchronizationContext _syncContext;
        private System.Threading.Timer _timer;
        private string _vid;
        private string _pid;
        private bool _isConnected;

        private object _syncRoot = new object();
        public UsbDeviceMonitor(UsbConnection usbConnection)
            :this(usbConnection.Vid, usbConnection.Pid)
        {
        }
        public UsbDeviceMonitor(string vid,string pid)
        {
            // The monitor must be constructed on the thread that should receive
            // IsConnectedChanged, such as a UI thread.
            _syncContext = System.Threading.SynchronizationContext.Current;
            // An infinite due time means no tick runs until Start changes it.
            _timer = new System.Threading.Timer(onTimerTick, null, System.Threading.Timeout.Infinite, POLL_PERIOD);
            _vid = vid;
            _pid = pid;
            Connection = vid + '&' + pid;
        }
        public string Connection { get; }

        public event System.EventHandler IsConnectedChanged;
        
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (value != _isConnected)
                {
                    _isConnected = value;
                    IsConnectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public void Dispose()
        {
            if (_timer != null)
            {
                lock (_syncRoot)
                {
                    _timer.Dispose();
                    _timer = null;
                    _syncContext = null;
                }
            }
        }
        public void Start(int initialDelay = 1000)
        {
            // The first poll comes after initialDelay ms (1000 by default), then every POLL_PERIOD
            // ms.
            _timer.Change(initialDelay, POLL_PERIOD);
        }
        private void onTimerTick(object stateInfo)
        {
            bool isConnected;
            lock (_syncRoot)
            {
                // Dispose sets _timer to null under the same lock, so a tick that was already
                // queued stops here.
                if (_timer == null)
                    return;
                // The WMI query runs while the lock is held, so Dispose blocks until it finishes.
                isConnected = IsDeviceConnected(_vid, _pid);
                if (_syncContext != null)
                    _syncContext.Post(_ => { IsConnected = isConnected; }, null);
                else
                    IsConnected = isConnected;
            }
        }
        public static bool IsDeviceConnected(string vid,string pid)
        {
            try
            {
                using (var searcher = new System.Management.ManagementObjectSearcher("Select * From Win32_PnPEntity"))
                using (var devices = searcher.Get())
                {
                    foreach (var device in devices)
                    {
                        // Only the device id is lowercased, so vid and pid match only when given
                        // in lowercase, such as "vid_0471".
                        var devId = device["deviceid"].ToString().ToLower();
                        // Both parts are plain substring matches anywhere in the id.
                        if (devId.Contains(vid) && devId.Contains(pid))
                            return true;
                    }
                }
            }
            catch(Exception)
            {
            }
            // The loop found no match, or the WMI query threw and the exception was swallowed, so
            // the device is reported as absent.
            return false;
        }
    }
}

using Prism.Events;
using System.Collections.Generic;

namespace Pelronix.Wpf.Master.Assets.Events
{
    /// <summary> Запрос на завершение программы: слушатель может отказать, указав причину. </summary>
    public class ShutdownRequestEvent : PubSubEvent<ShutdownRequestEventData>
    {
    }

    public class ShutdownRequestEventData
    {
        private readonly List<string> _cancelReasons = new List<string>();

        /// <summary> Причины, по которым завершение невозможно. </summary>
        public IEnumerable<string> CancelReasons => _cancelReasons;

        public bool IsCanceled => _cancelReasons.Count > 0;

        public void AddCancelReason(string reason)
        {
            _cancelReasons.Add(reason);
        }
    }
}

using Pelronix.Network.Local;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Состояние рабочего места испытуемого.
    /// </summary>
    public class WorkplaceInfo
    {
        public WorkplaceInfo(string title, string address, bool isBusy, ErrorFlags errors)
        {
            Title = title;
            Address = address;
            IsBusy = isBusy;
            Error = errors;
        }

        public string Title { get; }

        public string Address { get; }

        /// <summary> На рабочем месте идет тестирование. </summary>
        public bool IsBusy { get; }

        public ErrorFlags Error { get; }
    }
}

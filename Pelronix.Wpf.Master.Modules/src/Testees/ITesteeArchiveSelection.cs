/*
 * Exposes the testee selected in the archive, with change notification.
 */
using System.ComponentModel;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    public interface ITesteeArchiveSelection : INotifyPropertyChanged
    {
        Testee SelectedTestee { get; }
    }
}

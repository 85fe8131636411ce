/*
 * Exposes the user picked in the administration list, with change notification.
 */
using System.ComponentModel;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Administration
{
    public interface IUserSelection : INotifyPropertyChanged
    {
        User SelectedUser { get; }
    }
}

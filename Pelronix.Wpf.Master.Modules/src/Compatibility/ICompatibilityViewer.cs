/*
 * Contract for a compatibility view that holds a Testee, a Candidate and an AttachedTestee with
 * change notification. SetTestee takes short testee info, and GetCompatibilityInfo returns
 * view-model rows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Pelronix.Data.Entities;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Compatibility.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Compatibility
{
    public interface ICompatibilityViewer : INotifyPropertyChanged
    {
        Testee Testee { get; }
        Testee Candidate { get; }
        Testee AttachedTestee { get; }

        bool CanPin { get; }
        bool IsEmpty { get; }

        void SetTestee(TesteeShortInfo testeeInfo);

        IEnumerable<CompatibilityInfoViewModel> GetCompatibilityInfo();
    }
}

/*
 * Contract for a report tree that is filled with test groups in one call or grown by single groups
 * and tests. It exposes the selected results with change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Pelronix.Wpf.Master.Modules.Reports
{
    public interface IReportsTree : INotifyPropertyChanged
    {
        ReportsTreeSelectedData SelectedResults { get; }
        void SetTestingResults(IEnumerable<TestGroupReportsInfo> testsGroups);
        void AppendTestGroup(TestGroupReportsInfo testGroupInfo);
        void AppendTest(TestReportsInfo testInfo);
    }
}

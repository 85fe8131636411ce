/*
 * Contract for showing the reports of one testee and refreshing the current report, with settable
 * data repositories.
 */
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Reports
{
    public interface IReportsController
    {
        void ShowReports(TesteeShortInfo testee);
        void UpdateReport();

        UpdkRepositories DataRepositories { get; set; }
    }
}

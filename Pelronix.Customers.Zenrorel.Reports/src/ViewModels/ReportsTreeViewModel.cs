/*
 * Links the reports tree, the shared settings view model and the reports controller through
 * PropertyChanged handlers subscribed in the constructor. A SelectedResults change recomputes
 * Enabled from GroupProperties.ContainsTicket; a ReportType change calls UpdateReport, but only
 * when that same check passes for the current selection.
 */
using System.ComponentModel;
using Prism.Mvvm;
using Pelronix.Wpf.Master.Modules.Reports;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    /// <summary>
    /// Свойства и настройки отчёта
    /// </summary>
    public class ReportsTreeViewModel : BindableBase
    {
        private IReportsController _reportsController;
        private IReportsTree _reportsTree;
        private ReportSettingsViewModel _reportSettings;

        public ReportsTreeViewModel(ReportSettingsViewModel reportSettings, 
                                    IReportsController reportsController, 
                                    IReportsTree reportsTree)
        {
            _reportsController = reportsController;
            _reportsTree = reportsTree;
            _reportsTree.PropertyChanged += onReportsTreePropertyChanged;

            _reportSettings = reportSettings;
            _reportSettings.PropertyChanged += onReportSettingsPropertyChanged;
        }

        private void onReportsTreePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IReportsTree.SelectedResults))
            {
                _reportSettings.Enabled = isTestGroupSelected();
            }
        }

        private void onReportSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The selection is checked again at change time rather than relying on Enabled, so a
            // type change made while no ticket-bearing group is selected requests no update.
            if (e.PropertyName == nameof(ReportSettingsViewModel.ReportType) && isTestGroupSelected())
            {
                _reportsController.UpdateReport();
            }
        }

        private bool isTestGroupSelected()
        {
            return GroupProperties.ContainsTicket(_reportsTree.SelectedResults);
        }
    }
}

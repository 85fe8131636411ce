/*
 * Holds the chosen report type and whether the settings panel is enabled, notifying only when a
 * value actually differs, as SetProperty does. ReportsTreeViewModel sets Enabled and reacts to
 * ReportType changes.
 */
using Prism.Mvvm;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    /// <summary>
    /// Управление свойствами/настройками отчёта
    /// </summary>
    public class ReportSettingsViewModel : BindableBase
    {
        private ReportType _reportType;
        private bool _enabled;

        public ReportSettingsViewModel()
        {
        }

        public ReportType ReportType
        {
            get => _reportType;
            set => SetProperty(ref _reportType, value);
        }

        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }
    }
}

/*
 * Extends the generic report data context with bar chart data and two switches, one for the bar
 * chart and one for the interpretation title. Both switches start true, so bound views show those
 * parts unless a generator turns them off.
 */
using Prism.Mvvm;
using System;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ViewModels
{
    public class QuestionnaireReportTemplateViewModel:GenericReportTemplateViewModel
    {
        private Boolean _isBarChartVisible=true;
        /// <summary>
        /// Starts as an empty collection rather than null.
        /// </summary>
        private Controls.BarChartDataGrid.BarChartDataGridDataCollection _barChartData
            = new Controls.BarChartDataGrid.BarChartDataGridDataCollection();
        private bool _isInterpretationTitleVisible =true;

        public bool IsBarChartVisible
        {
            get { return _isBarChartVisible; }
            set { SetProperty(ref _isBarChartVisible, value); }
        }

        public BarChartDataGridDataCollection BarChartData {
            get { return _barChartData; }
            set { SetProperty(ref _barChartData, value); }
        }

        public bool IsInterpretetaionTitleVisible
        {
            get { return _isInterpretationTitleVisible; }
            set { SetProperty(ref _isInterpretationTitleVisible, value); }
        }
    }
}

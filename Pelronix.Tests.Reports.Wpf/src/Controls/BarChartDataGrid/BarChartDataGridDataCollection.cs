/*
 * Rows are kept in an ObservableCollection, so a bound view is notified of each added row;
 * AddRange adds items one at a time and raises one notification per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid
{
    /// <summary>
    /// Строки гистограммы в порядке вывода
    /// </summary>
    public class BarChartDataGridDataCollection
    {
        public ObservableCollection<BarChartDataGridData> Items { get; } = new ObservableCollection<BarChartDataGridData>();

        public void AddData(BarChartDataGridData data)
        {
            Items.Add(data);
        }

        public void AddRange(IEnumerable<BarChartDataGridData> data)
        {
            foreach (var item in data)
                Items.Add(item);
        }
    }
}

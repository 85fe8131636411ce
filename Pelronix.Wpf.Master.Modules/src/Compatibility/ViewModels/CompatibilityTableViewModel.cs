/*
 * The candidates of the compatibility table, best score first, and the row the user selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.Compatibility.ViewModels
{
    /// <summary>
    /// Таблица совместимости
    /// </summary>
    public class CompatibilityTableViewModel : BindableBase
    {
        private CompatibilityInfoViewModel _selectedItem;

        public ObservableCollection<CompatibilityInfoViewModel> Items { get; } = new ObservableCollection<CompatibilityInfoViewModel>();

        /// <summary>
        /// Выбранный кандидат
        /// </summary>
        public CompatibilityInfoViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public int ItemsCount => Items.Count;

        public void Clear()
        {
            // The selection is cleared before the rows, so SelectedItem never points at a row that
            // has left Items.
            SelectedItem = null;
            Items.Clear();
        }

        public void SetData(CompatibilityComparisonData data)
        {
            // Clears first, so SetData replaces the rows rather than appending to them.
            Clear();

            // OrderByDescending is a stable sort, so candidates with equal scores keep their input
            // order. For example, scores 2, 4, 2 become 4, 2, 2, with the two 2s in their original
            // order. Rows are built lazily as the loop below enumerates them.
            var rows = data.Candidates
                .Select(candidate => new CompatibilityInfoViewModel(data.Testee, candidate))
                .OrderByDescending(row => row.Score);

            foreach (var row in rows)
                Items.Add(row);
        }
    }
}

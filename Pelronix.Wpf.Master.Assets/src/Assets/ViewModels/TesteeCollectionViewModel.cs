using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets.ViewModels
{
    /// <summary>
    /// Список испытуемых: по строке на испытуемого, строки сопоставляются по Id.
    /// </summary>
    /// <typeparam name="TRow">Модель представления строки.</typeparam>
    public abstract class TesteeCollectionViewModel<TRow> : BindableBase
        where TRow : TesteeCollectionRowViewModel
    {
        private TRow _selectedRow;

        /// <summary> Строки списка. </summary>
        public ObservableCollection<TRow> Testees { get; } = new ObservableCollection<TRow>();

        /// <summary> Выбранная строка. </summary>
        public TRow SelectedRow
        {
            get { return _selectedRow; }
            set { SetProperty(ref _selectedRow, value); }
        }

        /// <summary>
        /// Заменяет список.
        /// </summary>
        public void SetTestees(IEnumerable<Testee> testees)
        {
            SelectedRow = null;
            Testees.Clear();

            foreach (Testee testee in testees)
                Testees.Add(CreateTesteeViewModel(testee));
        }

        /// <summary>
        /// Добавляет строку испытуемого или обновляет уже показанную.
        /// </summary>
        public void AddTestee(Testee testee)
        {
            TRow row = FindRow(testee.Id);

            if (row == null)
                Testees.Add(CreateTesteeViewModel(testee));
            else
                row.Update(testee);
        }

        /// <summary>
        /// Убирает строку испытуемого, если она есть.
        /// </summary>
        public void RemoveTestee(Testee testee)
        {
            TRow row = FindRow(testee.Id);

            if (row == null)
                return;

            if (row == SelectedRow)
                SelectedRow = null;

            Testees.Remove(row);
        }

        protected TRow FindRow(int testeeId)
        {
            return Testees.FirstOrDefault(r => r.SourceData.Id == testeeId);
        }

        protected abstract TRow CreateTesteeViewModel(Testee testee);
    }
}

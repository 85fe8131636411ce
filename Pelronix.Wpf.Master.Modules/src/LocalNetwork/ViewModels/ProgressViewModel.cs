/*
 * Tracks a workplace's progress through a testing plan for binding: the total, a completed count
 * that only grows through IncrementCompleteTestsCount, and the current and next test titles.
 * Setting the total starts the count again.
 */
using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels
{
    /// <summary>
    /// Ход выполнения плана тестирования на рабочем месте
    /// </summary>
    public class ProgressViewModel : BindableBase
    {
        //// Поля
        private int _totalTestsCount;
        private int _completeTestsCount;
        private string _currentTestTitle;
        private string _nextTestTitle;

        //// Свойства
        /// <summary>
        /// Количество тестов плана; новое значение начинает отсчёт заново, 0 - план не выполняется
        /// </summary>
        public int TotalTestsCount
        {
            get => _totalTestsCount;
            set
            {
                SetProperty(ref _totalTestsCount, value);
                // The count resets even when the same total is set again, so assigning 5 after
                // three increments shows 0 of 5.
                CompleteTestsCount = 0;

                // Zero means no plan is running, so the titles are cleared as well; a nonzero
                // total keeps whatever titles were already set.
                if (value == 0)
                {
                    CurrentTestTitle = null;
                    NextTestTitle = null;
                }
            }
        }

        public int CompleteTestsCount { get => _completeTestsCount; private set => SetProperty(ref _completeTestsCount, value); }
        public string CurrentTestTitle { get => _currentTestTitle; set => SetProperty(ref _currentTestTitle, value); }
        public string NextTestTitle { get => _nextTestTitle; set => SetProperty(ref _nextTestTitle, value); }

        //// Методы
        public void IncrementCompleteTestsCount()
        {
            CompleteTestsCount++;
        }
    }
}

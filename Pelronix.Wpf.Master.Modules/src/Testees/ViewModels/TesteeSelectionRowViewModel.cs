/*
 * Extends the collection row model with an IsUnderTest flag for testee selection lists; both
 * constructors only defer to the base, and the one taking a testee passes it on.
 */
using Pelronix.Wpf.Master.Assets.ViewModels;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    /// Модель представления строки выбора тестируемого
    /// </summary>
    public class TesteeSelectionRowViewModel : TesteeCollectionRowViewModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TesteeSelectionRowViewModel()
        { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="testee">Тестируемый</param>
        public TesteeSelectionRowViewModel(Testee testee) : base(testee) { }

        bool _isUnderTest;
        /// <summary>
        /// Starts false, as nothing in this class sets it; only callers change it.
        /// </summary>
        public bool IsUnderTest
        {
            get => _isUnderTest;
            set => SetProperty(ref _isUnderTest, value, nameof(IsUnderTest));
        }
    }
}

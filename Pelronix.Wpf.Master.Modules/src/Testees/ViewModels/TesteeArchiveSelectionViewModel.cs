/*
 * Shows the archive of testees as rows and exposes the testee of the selected row. Rows are loaded
 * from the repository once at construction and are then kept in step through the repository's
 * DataChanged event.
 */
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !Viewmodel<br/>
    ///     
    ///     Модель представления для выбора испытуемого<br/>
    ///     
    ///     Отображает архив испытуемых
    /// </summary>
    public class TesteeArchiveSelectionViewModel : TesteeCollectionViewModel<TesteeArchiveRowViewModel>, ITesteeArchiveSelection
    {
        #region Закрытые поля

        private ITesteesRepository _testeesRepository;

        private Testee _selectedTestee;

        #endregion Закрытые поля

        #region Конструктор

        public TesteeArchiveSelectionViewModel(ITesteesRepository testeesRepository)
        {
            _testeesRepository = testeesRepository;
            _testeesRepository.DataChanged += onTesteesRepositoryDataChanged;

            SetTestees(_testeesRepository.Get(true));
        }

        #endregion Конструктор

        #region Свойства привязанные к представлению

        /// <summary>
        ///     Выбранный испытуемый
        /// </summary>
        public Testee SelectedTestee
        {
            get { return _selectedTestee; }
            set { SetProperty(ref _selectedTestee, value); }
        }

        #endregion Свойства привязанные к представлению

        #region Закрыетые методы
        
        /// <summary>
        /// Makes each row an archive row, which also carries the removal date.
        /// </summary>
        protected override TesteeArchiveRowViewModel CreateTesteeViewModel(Testee testee)
        {
            return new TesteeArchiveRowViewModel(testee);
        }

        /// <summary>
        /// Catches the SelectedRow notification to update SelectedTestee first, so the change of
        /// SelectedTestee is raised before the SelectedRow change is passed to the base.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if(args.PropertyName == "SelectedRow")
            {
                SelectedTestee = SelectedRow?.SourceData;
            }

            base.OnPropertyChanged(args);
        }

        #endregion Закрытые методы

        #region Обработчики событий модели

        /// <summary>
        /// An entity removed from the repository, or one whose Removed flag is clear, leaves the
        /// archive list; any other change to a testee flagged Removed adds it. The flag is read
        /// only when the operation is not Remove.
        /// </summary>
        private void onTesteesRepositoryDataChanged(object sender, RepositoryDataChangedEventArgs e)
        {
            Testee testee = e.Entity as Testee;
            if (e.Operation == RepositoryDataChangedOperation.Remove || !testee.Removed)
            {
                RemoveTestee(e.Entity as Testee);
            }
            else
            {
                AddTestee(testee);
            }
        }

        #endregion Обработчики событий модели

        public class GenericTesteeRow : TesteeCollectionRowViewModel
        {
            public GenericTesteeRow()
            {
            }
        }
    }
}

/*
 * Presents the repository's testees as selectable rows and keeps the list in step with repository
 * change events. SelectedTestee and IsSelectedTesteeBusy are both derived from SelectedRow, so
 * every change of SelectedRow re-raises both. SetTesteeUnderTest marks a row busy or free during
 * testing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.ViewModels;
using Pelronix.Wpf.Master.Modules.Testees;
using Pelronix.Wpf.Master.Modules.Testees.ViewModels;

namespace Pelronix.Customers.Zenrorel.Master.ViewModels
{
    /// <summary>
    /// Список испытуемых (кроме перемещенных в архив) и выбранный в нем испытуемый.
    /// </summary>
    public class ZenrorelTesteeSelectionViewModel : TesteeCollectionViewModel<TesteeSelectionRowViewModel>, ITesteeSelection
    {
        public ZenrorelTesteeSelectionViewModel(ITesteesRepository testeesRepository)
        {
            testeesRepository.DataChanged += onTesteesRepositoryDataChanged;

            SetTestees(testeesRepository.Get(false));
        }

        /// <summary> Выбранный испытуемый. </summary>
        public Testee SelectedTestee
        {
            get { return SelectedRow?.SourceData; }
            // Rows are matched by Id, so a different instance of the same testee still selects its
            // row.
            set { SelectedRow = value == null ? null : FindRow(value.Id); }
        }

        /// <summary> Выбранный испытуемый проходит тестирование. </summary>
        public bool IsSelectedTesteeBusy => SelectedRow != null && SelectedRow.IsUnderTest;

        public TesteeShortInfo GetSelectedTesteeShortInfo()
        {
            return SelectedTestee == null ? null : new TesteeShortInfo(SelectedTestee);
        }

        public IEnumerable<TesteeShortInfo> GetAllTesteesShortInfo()
        {
            // ToArray takes a snapshot, so later changes to the list do not alter what the caller
            // holds.
            return Testees.Select(row => new TesteeShortInfo(row.SourceData)).ToArray();
        }

        public void SetTesteeUnderTest(int testeeId, bool isUnderTest)
        {
            TesteeSelectionRowViewModel row = FindRow(testeeId);

            // An id with no row is ignored.
            if (row == null)
                return;

            row.IsUnderTest = isUnderTest;

            // IsSelectedTesteeBusy reads only the selected row, so a busy change on any other row
            // needs no notification here.
            if (row == SelectedRow)
                RaisePropertyChanged(nameof(IsSelectedTesteeBusy));
        }

        protected override TesteeSelectionRowViewModel CreateTesteeViewModel(Testee testee)
        {
            return new TesteeSelectionRowViewModel(testee);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            if (args.PropertyName == nameof(SelectedRow))
            {
                RaisePropertyChanged(nameof(SelectedTestee));
                RaisePropertyChanged(nameof(IsSelectedTesteeBusy));
            }
        }

        private void onTesteesRepositoryDataChanged(object sender, RepositoryDataChangedEventArgs e)
        {
            // Add and Update events both go to AddTestee, while a Remove, or an entity with
            // Removed set, goes to RemoveTestee. The cast requires every entity the repository
            // reports to be a Testee.
            Testee testee = (Testee)e.Entity;

            // Перемещенный в архив испытуемый уходит из списка, восстановленный возвращается.
            if (e.Operation == RepositoryDataChangedOperation.Remove || testee.Removed)
                RemoveTestee(testee);
            else
                AddTestee(testee);
        }
    }
}

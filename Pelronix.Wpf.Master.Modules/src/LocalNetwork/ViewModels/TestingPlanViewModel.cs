/*
 * Turns a stored testing plan into groups of test view models whose completion flags decide which
 * test runs next. Setting SourceData rebuilds the groups and the count of distinct test types.
 * MarkCompleteTest flags tests by type. GetNextTest walks all groups in order to the first
 * unflagged test, optionally starting after a given run.
 */
using Prism.Mvvm;

using System.Collections.Generic;
using System.Linq;

using Pelronix.Data;
using Pelronix.Tests;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels
{
    public class TestingPlanViewModel : BindableBase
    {
        //// Поля
        private Data.TestingPlan _sourceData;
        private IEnumerable<TestGroupViewModel> _testsGroups;
        private int _uniqueTestsCount;

        //// Конструкторы
        public TestingPlanViewModel() { }

        //// Свойства
        // Тот же план, заданный снова (новый запуск), строится заново
        public Data.TestingPlan SourceData { get => _sourceData; set { if (!SetProperty(ref _sourceData, value)) setupTestPlan(); } }
        public IEnumerable<TestGroupViewModel> TestsGroups { get => _testsGroups; private set => SetProperty(ref _testsGroups, value); }
        public int UniqueTestsCount { get => _uniqueTestsCount; private set => SetProperty(ref _uniqueTestsCount, value); }

        //// Методы
        /// <summary>
        /// Отмечает все тесты выбранного типа как пройденные
        /// </summary>
        /// <param name="test">Тип теста</param>
        public void MarkCompleteTest(TestType test)
        {
            if (TestsGroups != null)
            {
                // Every test of that type in any group is flagged. A type repeated in two groups
                // is therefore done in both at once, and GetNextTest passes over both.
                foreach (var t in TestsGroups.SelectMany(g => g.Tests).Where(t => t.SourceData.TestType == test))
                {
                    t.IsComplete = true;
                }
            }
        }
        /// <summary>
        /// Возвращает следующий тест из плана
        /// </summary>
        /// <param name="offset">Тест, с которого надо начинать поиск</param>
        /// <returns>Тест, для выполнения</returns>
        public TestRun GetNextTest(TestRun offset = null)
        {
            if (TestsGroups != null)
            {
                var allTests = TestsGroups.SelectMany(g => g.Tests);

                if (offset != null)
                {
                    // Drops the tests up to and including the one whose run equals offset. If
                    // offset is not in the plan, nothing remains and null is returned. Example:
                    // with tests A, B, C and offset B, the result is C if C is not complete.
                    allTests = allTests.SkipWhile(r => r.SourceData != offset).Skip(1);
                }

                var targetTest = allTests.FirstOrDefault(t => !t.IsComplete);

                return targetTest?.SourceData;
            }

            return null;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(SourceData))
            {
                // A changed SourceData is rebuilt here, before the change notice goes out, so
                // subscribers already see the new groups. The setter covers an unchanged value,
                // which raises no notice.
                setupTestPlan();
            }

            base.OnPropertyChanged(args);
        }

        /// <summary>
        /// Обновляет объект плана тестирования
        /// </summary>
        protected void setupTestPlan()
        {
            if (_sourceData == null)
            {
                TestsGroups = null;
                UniqueTestsCount = 0;
                
                return;
            }

            // ToArray keeps a single set of test view models. A lazy query would build fresh ones
            // on every pass and lose their IsComplete flags.
            TestsGroups = _sourceData.TestsGroups.Select(g => new TestGroupViewModel(g)).ToArray();
            // Counts distinct test types over all groups: groups [X, Y] and [X] give 2.
            UniqueTestsCount = _sourceData.TestsGroups.SelectMany(g => g.Tests).Select(t => t.TestType).ToHashSet().Count;
        }

        //// Потомки
        public class TestViewModel : BindableBase
        {
            //// Поля
            private bool _isComplete;

            //// Конструкторы
            public TestViewModel(TestRun testRun)
            {
                SourceData = testRun;
            }

            //// Свойства
            public TestRun SourceData { get; }
            public string Title => Metadata.GetTestName(SourceData.TestType);
            public bool IsComplete { get => _isComplete; set => SetProperty(ref _isComplete, value); }
        }
        public class TestGroupViewModel : BindableBase
        {
            //// Конструкторы
            public TestGroupViewModel(TestGroupRun testGroup)
            {
                SourceData = testGroup;
                Tests = testGroup.Tests.Select(t => new TestViewModel(t)).ToArray();
            }

            //// Свойства
            public TestGroupRun SourceData { get; }
            public IEnumerable<TestViewModel> Tests { get; }
        }
    }
}

/*
 * Shows a testee's compatibility with the candidates of the paired profession. SetTestee takes the
 * testee and the employee pinned to them and empties the table; the customer's view model fills
 * it from LoadCompatibilityComparisonData, which reads each person's latest Leary results and
 * compatibility poll answers. The pinned employee follows the pinned testees repository, so the
 * link and unlink commands only write there.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Tests;
using Pelronix.Tests.ResultParsers.Compatibility;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Compatibility.ViewModels
{
    /// <summary>
    /// Совместимость испытуемого
    /// </summary>
    public class CompatibilityViewModel : BindableBase, ICompatibilityViewer
    {
        private UpdkRepositories _repositories;
        private IPinnedTesteesRepository _pinnedTesteesRepository;

        private Testee _testee;
        private Testee _attachedTestee;
        private bool _isEmpty = true;

        public CompatibilityViewModel(UpdkRepositories updkRepositories, IPinnedTesteesRepository pinnedTesteesRepository)
        {
            _repositories = updkRepositories;
            _pinnedTesteesRepository = pinnedTesteesRepository;
            _pinnedTesteesRepository.DataChanged += (o, e) => updateAttachedTestee();

            CompatibilityTable.PropertyChanged += onCompatibilityTablePropertyChanged;
        }

        public CompatibilityTesteeInfoViewModel TesteeInfo { get; } = new CompatibilityTesteeInfoViewModel();

        public CompatibilityTableViewModel CompatibilityTable { get; } = new CompatibilityTableViewModel();

        public Testee Testee
        {
            get => _testee;
            private set => SetProperty(ref _testee, value);
        }

        /// <summary>
        /// Выбранный в таблице кандидат
        /// </summary>
        public Testee Candidate => CompatibilityTable.SelectedItem?.Candidate;

        /// <summary>
        /// Прикреплённый сотрудник
        /// </summary>
        public Testee AttachedTestee
        {
            get => _attachedTestee;
            private set => SetProperty(ref _attachedTestee, value);
        }

        /// <summary>
        /// Выбранного кандидата можно прикрепить
        /// </summary>
        public bool CanPin => Testee != null && Candidate != null && Candidate.Id != AttachedTestee?.Id;

        /// <summary>
        /// Кандидатов нет
        /// </summary>
        public bool IsEmpty
        {
            get => _isEmpty;
            protected set => SetProperty(ref _isEmpty, value);
        }

        public virtual void SetTestee(TesteeShortInfo testeeInfo)
        {
            TesteeInfo.SourceData = testeeInfo;
            TesteeInfo.Message = null;
            CompatibilityTable.Clear();
            IsEmpty = true;

            Testee = testeeInfo?.Entitie;
            updateAttachedTestee();
        }

        public IEnumerable<CompatibilityInfoViewModel> GetCompatibilityInfo()
        {
            return CompatibilityTable.Items;
        }

        /// <summary>
        /// Данные для сравнения испытуемого с действующими сотрудниками целевой профессии того же вида движения
        /// </summary>
        protected CompatibilityComparisonData LoadCompatibilityComparisonData(TesteeRailroad testee, int targetProfessionId)
        {
            var candidates = _repositories.Testees.Get(false)
                .OfType<TesteeRailroad>()
                .Where(t => t.ProfessionId == targetProfessionId && t.TrafficId == testee.TrafficId);

            return new CompatibilityComparisonData
            {
                Testee = loadGroupResults(testee),
                Candidates = candidates.Select(loadGroupResults).ToArray()
            };
        }

        private CompatibilityGroupResults loadGroupResults(TesteeRailroad testee)
        {
            var results = _repositories.Results.GetGroups(testee.Id)
                .OrderByDescending(g => g.TestingDate)
                .SelectMany(g => _repositories.Results.GetGroupResults(g.Id))
                .ToArray();

            var poll = results.FirstOrDefault(r => r.TestType == TestType.Опрос_совместимости)?.Data;

            return new CompatibilityGroupResults
            {
                Testee = testee,
                Leary = results.FirstOrDefault(r => r.TestType == TestType.Тест_Лири)?.Data,
                Poll = poll == null ? new AnswerInfo[0] : Parser.ParseResults(poll).ToArray()
            };
        }

        private void updateAttachedTestee()
        {
            var pin = Testee == null ? null : _pinnedTesteesRepository.GetTesteePin(Testee.Id);

            AttachedTestee = pin.HasValue ? _repositories.Testees.GetById(pin.Value) : null;
            RaisePropertyChanged(nameof(CanPin));
        }

        private void onCompatibilityTablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CompatibilityTableViewModel.SelectedItem))
            {
                RaisePropertyChanged(nameof(Candidate));
                RaisePropertyChanged(nameof(CanPin));
            }
        }
    }
}

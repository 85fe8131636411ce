/*
 * One candidate row of the compatibility table: the candidate compared with the testee on four
 * grounds, and the score, the number of grounds met.
 * - ПВК: the candidate has a PVK group, as the testee must to be compared at all.
 * - Стаж: at least one of the two has worked a year or more since employment.
 * - Лири: both took the Leary test and neither has a factor above its norm (12 points for the
 *   factors 1-6, the bound the Leary report uses; the factors 7 and 8 reach at most their bound).
 * - Социометрия: in the compatibility poll one of the two chose the other («подходит») and
 *   neither rejected the other («не подходит»).
 */
using System;
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Tests.ResultParsers.Compatibility;
using LearyKeys = Pelronix.Tests.Metadata.Tests.Тест_Лири.Keys;

namespace Pelronix.Wpf.Master.Modules.Compatibility.ViewModels
{
    /// <summary>
    /// Совместимость кандидата с испытуемым
    /// </summary>
    public class CompatibilityInfoViewModel
    {
        private static readonly string[] LearyBoundedFactors =
        {
            LearyKeys.Factor1, LearyKeys.Factor2, LearyKeys.Factor3, LearyKeys.Factor4, LearyKeys.Factor5, LearyKeys.Factor6
        };

        private const int LearyFactorNorm = 12;

        public CompatibilityInfoViewModel(CompatibilityGroupResults testee, CompatibilityGroupResults candidate)
        {
            Candidate = candidate.Testee;
            FullName = Candidate.FullName;
            ColumnNumber = Candidate.Column;

            CompatibleByPvk = Candidate.PVKGroup.HasValue;
            CompatibleByExpirience = hasExperience(testee.Testee) || hasExperience(Candidate);
            CompatibleByLeary = isLearyInNorm(testee) && isLearyInNorm(candidate);

            var answers = testee.Poll.Where(a => a.TesteeId == Candidate.Id)
                .Concat(candidate.Poll.Where(a => a.TesteeId == testee.Testee.Id))
                .Select(a => a.AnswerValue)
                .ToArray();
            CompatibleBySociometric = answers.Contains(PollResult.Agree) && !answers.Contains(PollResult.Disagree);

            Score = new[] { CompatibleByPvk, CompatibleByExpirience, CompatibleByLeary, CompatibleBySociometric }.Count(c => c);
        }

        /// <summary>
        /// Кандидат
        /// </summary>
        public TesteeRailroad Candidate { get; }

        public string FullName { get; }

        /// <summary>
        /// Колонна
        /// </summary>
        public string ColumnNumber { get; }

        public bool CompatibleByPvk { get; }

        public bool CompatibleByExpirience { get; }

        public bool CompatibleByLeary { get; }

        public bool CompatibleBySociometric { get; }

        /// <summary>
        /// Уровень совместимости: число совпавших признаков
        /// </summary>
        public int Score { get; }

        private static bool hasExperience(TesteeRailroad testee)
        {
            return testee.EmploymentDate.HasValue && testee.EmploymentDate.Value.AddYears(1) <= DateTime.Today;
        }

        private static bool isLearyInNorm(CompatibilityGroupResults results)
        {
            return results.Leary != null && LearyBoundedFactors.All(key => results.Leary[key]?.Int <= LearyFactorNorm);
        }
    }
}

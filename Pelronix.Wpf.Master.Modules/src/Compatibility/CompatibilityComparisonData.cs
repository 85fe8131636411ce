/*
 * Holds the inputs for comparing one person against candidate groups: one testee entry and an
 * array of candidate entries, each pairing a TesteeRailroad record with its Leary test results and
 * poll answers.
 */
using Pelronix.Data.Entities;
using Pelronix.Tests;
using Pelronix.Tests.ResultParsers.Compatibility;

namespace Pelronix.Wpf.Master.Modules.Compatibility
{
    public class CompatibilityComparisonData
    {
        /// <summary>
        /// All properties start null, and nothing here checks that they are assigned before use.
        /// </summary>
        public CompatibilityComparisonData()
        {
        }

        /// <summary>
        /// информация об тестируемом
        /// </summary>
        public CompatibilityGroupResults Testee { get; set; }

        /// <summary>
        /// Информация о группах кандидатов
        /// </summary>
        public CompatibilityGroupResults[] Candidates { get; set; }
    }

    /// <summary>
    /// Результат для одного кандидата
    /// </summary>
    public class CompatibilityGroupResults
    {
        /// <summary>
        /// Сам кандидат
        /// </summary>
        public TesteeRailroad Testee { get; set; }

        /// <summary>
        /// Результаты теста Лири
        /// </summary>
        public Pelronix.Tests.TestResults Leary { get; set; }

        /// <summary>
        /// Результаты опроса
        /// </summary>
        public AnswerInfo[] Poll { get; set; }
    }
}

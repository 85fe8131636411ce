/*
 * Reports a single-scale anxiety test. It returns empty metadata and adds no bar-chart rows. The
 * interpretation bands the score into one of three conclusion Sections.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Тейлор : QuestionnaireReportGenerator
    {
        public Тейлор()
        {
            TestType = TestType.Тест_уровня_тревожности_Тейлор;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<ScaleKeys>();
        }

        /// <summary>
        /// An empty override means the base implementation is not run for this test.
        /// </summary>
        protected override void FillBarChart(TestResults results, Controls.BarChartDataGrid.BarChartDataGridDataCollection chartData)
        {
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var level = results[ScaleKeys.Тревожность].Get<int>();
            var conclusion = 1;
            // Bands: up to 5 gives conclusion 1, 6–20 gives 2 and above 20 gives 3; for example,
            // 21 selects "Conclusion-3".
            if (level >= 6 && level <= 20)
            {
                conclusion = 2;
            }
            else if (level > 20)
            {
                conclusion = 3;
            }
            var conclusionKey = string.Format("Conclusion-{0}", conclusion);
            yield return Resources.Value[conclusionKey] as Section;
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            return new QuestionnaireMetadata();
        }

        class ScaleKeys
        {
            public static readonly string Тревожность = "Степень тревожности";
        }
    }
}

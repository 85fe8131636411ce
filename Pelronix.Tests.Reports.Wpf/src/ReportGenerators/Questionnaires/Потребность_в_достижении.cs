/*
 * Turns a single achievement score into one text block, chosen from four resources by score band;
 * no chart is drawn.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Потребность_в_достижении : QuestionnaireReportGenerator
    {
        public Потребность_в_достижении()
        {
            TestType = TestType.Тест_Потребность_в_достижении_ПД;
        }

        protected override QuestionnaireMetadata CreateMetadata() => new QuestionnaireMetadata();

        protected override IEnumerable<string> GetScaleKeys() => GetScaleKeys<ScaleKeys>();

        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var keyInt = results[ScaleKeys.Key].Int;
            // A zero score is shown as 1; it lands in Low either way, so only the displayed number
            // changes.
            if (keyInt == 0)
            {
                keyInt = 1;
            }

            // Bands: 9 and up VeryHigh, 4 to 8 High, 2 to 3 Normal, anything lower Low; a score of
            // 5 picks High and the block receives "5" as its DataContext.
            var resourceKey = "Low";
            if (keyInt >= 9)
            {
                resourceKey = "VeryHigh";
            }
            else if (keyInt >= 4)
            {
                resourceKey = "High";
            }
            else if (keyInt >= 2)
            {
                resourceKey = "Normal";
            }

            var block = Resources.Value[resourceKey] as Block;
            block.DataContext = keyInt.ToString();
            yield return block;
        }

        private class ScaleKeys
        {
            public static readonly string Key = "Потребность в достижении";
        }
    }
}

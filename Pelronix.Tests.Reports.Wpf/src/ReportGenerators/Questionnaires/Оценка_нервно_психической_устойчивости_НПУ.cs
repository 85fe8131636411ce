/*
 * Reports two scores, a falsity score and a stability score, each as a bar-chart row and an
 * interpretation block taken from Resources. The stability score is banded by getNormality, and
 * the same band drives the bar's colour and caption as well as the choice of stability resource,
 * so the chart and the text always name the same band. The falsity score is shown without banding.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Оценка_нервно_психической_устойчивости_НПУ : QuestionnaireReportGenerator
    {
        /// <summary>
        /// Top of the stability score range, used as the denominator in the bar label and the
        /// interpretation text.
        /// </summary>
        const int StabilityMax = 69;
        const int FalsityMax = 15;

        public Оценка_нервно_психической_устойчивости_НПУ()
        {
            TestType = TestType.Оценка_нервно_психической_устойчивости_НПУ;
        }

        protected override IEnumerable<string> GetScaleKeys() => GetScaleKeys<Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys>();

        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
            chartData.AddData(createFalsityScale(results[Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Falsity]));
            chartData.AddData(createStabilityScale(results[Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Stability]));
        }

        BarChartDataGridData createFalsityScale(TestResultValue testResult)
        {
            var valueInt = testResult.Int;
            // Falsity is always green, with a label such as "(7/15)".
            return new BarChartDataGridData
            {
                Name = "Неискренность",
                Value = valueInt,
                Maximum = FalsityMax,
                ValueFormat = string.Format("({0}/{1})", valueInt, FalsityMax),
                Foreground = Brushes.Green
            };
        }

        BarChartDataGridData createStabilityScale(TestResultValue testResult)
        {
            var valueInt = testResult.Int;
            var result = new BarChartDataGridData
            {
                Name = "Нервно-психическая устойчивость",
                Value = valueInt,
                Maximum = StabilityMax,
                ValueFormat = string.Format("({0}/{1})", valueInt, StabilityMax)
            };

            // A high score means low stability: 30 gives a red "Низкая" bar, 20 a gray one and 10
            // a blue one.
            var normality = getNormality(valueInt);
            if (normality == ReportStrings.NormalityLow)
            {
                result.Foreground = Brushes.Red;
                result.BarTitle = "Низкая";
            }
            else if (normality == ReportStrings.NormalityNormal)
            {
                result.Foreground = Brushes.Gray;
                result.BarTitle = "Средняя";
            }
            else
            {
                result.Foreground = Brushes.Blue;
                result.BarTitle = "Высокая";
            }

            return result;
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var falsitySection = Resources.Value[Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Falsity] as Block;
            // The falsity block gets its score text, such as "7 баллов", as its DataContext.
            falsitySection.DataContext = string.Format("{0} баллов", results[Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Falsity].Int);

            var stabilityIntValue = results[Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Stability].Int;
            // The key joins the stability scale key, " - " and the band string, so it picks the
            // text for the band shown on the chart.
            var stabilityResourceKey = Pelronix.Tests.Metadata.Tests.Оценка_нервно_психической_устойчивости_НПУ.Keys.Stability + " - " + getNormality(stabilityIntValue);
            var stabilitySection = Resources.Value[stabilityResourceKey] as Block;
            stabilitySection.DataContext = string.Format(" ({0}/{1} баллов)", stabilityIntValue, StabilityMax);

            return new[] { falsitySection, stabilitySection };
        }

        protected override QuestionnaireMetadata CreateMetadata() => new QuestionnaireMetadata();

        string getNormality(int value)
        {
            // Bands: 29 and above is low, 14 to 28 normal, and 13 and below, negatives included,
            // high; thresholds are tested from the top, so each value falls in exactly one band.
            if (value >= 29)
            {
                return ReportStrings.NormalityLow;
            }
            if(value >= 14)
            {
                return ReportStrings.NormalityNormal;
            }

            return ReportStrings.NormalityHigh;
        }
    }
}

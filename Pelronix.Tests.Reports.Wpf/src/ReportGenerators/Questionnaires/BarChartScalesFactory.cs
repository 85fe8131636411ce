/*
 * Builds bar-chart rows for questionnaire scales from QuestionnaireMetadata. It also builds bold
 * title rows with no bar, which serve as separators.
 */
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    static class BarChartScalesFactory
    {
        public static BarChartDataGridData Create(TestResultValue result, QuestionnaireMetadata metadata)
        {
            var scaleData = new BarChartDataGridData();
            scaleData.Name = metadata.GetResultName(result);
            scaleData.Value = result.Int;
            scaleData.Maximum = metadata.GetMaxValue(result);
            scaleData.ValueFormat = metadata.FormatValue(result);
            scaleData.Foreground = ReportColors.DefaultScale;
            
            // Only main scales that have a NormalityLow threshold get a normality caption and a
            // band brush. Others keep the default scale colour and no caption.
            if (metadata.IsMainScale(result.Key) && metadata.NormalityLow.ContainsKey(result.Key))
            {
                var rang = metadata.GetNormalityRang(result);
                scaleData.BarTitle = metadata.GetNormalityName(rang);
                scaleData.Foreground = metadata.GetScaleBrush(result);
            }

            return scaleData;
        }

        /// <summary>
        /// Separator rows set no value or maximum: the bar is hidden and the name is bold.
        /// </summary>
        public static BarChartDataGridData CreateSeparator(string title)
        {
            return new BarChartDataGridData
            {
                Name = title,
                IsBarVisible = false,
                FontWeight = System.Windows.FontWeights.Bold
            };
        }
    }
}

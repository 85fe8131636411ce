/*
 * Yields the base report body unchanged, then adds a paragraph with the average touch count over
 * six time intervals. The counts are read as ints from results whose tags are numbered 1 to 6.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological 
{
    class Теппинг310 : GenericReportGenerator
    {
        public Теппинг310() : base(TestType.Оценка_устойчивости_внимания_УВ)
        {
            TestType = TestType.Теппинг_тест_310_ТЕП_310;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {     
            foreach (var blocks in base.CreateReportBody(info, results))
            {
                yield return blocks;
            }
            int sum = 0;
            for (int i = 1; i <= 6; i++)
            {
                string tag = string.Format("Количество касаний на {0}-ом временном интервале", i);
                sum += results[tag].Int;
            }
            // Integer division truncates: counts summing to 47 show 7, not 7.83.
            Paragraph averageTouches = new Paragraph(new Run(string.Format("Среднее количество касаний: {0}", (sum / 6))))
            {
                FontSize = 14,
                FontWeight = FontWeights.Medium,
                Margin = new Thickness(3, 0, 0, 5)
            };
            yield return averageTouches;
        }   
    }
}

/*
 * Reuses the attention-stability report generator for the eye-measurement test. It changes only
 * the test type and the errors table, which lists measured line lengths and reference lengths as
 * two rows formatted "f0", with no decimals.
 */
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class Оценка_глазомера_ОГ : Оценка_устойчивости_внимания_УВ
    {
        public Оценка_глазомера_ОГ() : base()
        {
            // The factory matches generators by this TestType.
            TestType = TestType.Оценка_глазомера_ОГ;
        }

        protected override Block CreateErrorsTable(TestResults results)
        {
            var table = new ResultsArrayTable
            {
                Rows =
                {
                    CreateArrayTableRow(MeasuredTag, results[MeasuredTag], "f0"),
                    CreateArrayTableRow(ReferenceTag, results[ReferenceTag], "f0")
                }
            };
            return table.CreateDocumentBlock();
        }

        private static readonly string MeasuredTag = "Длины линий";
        private static readonly string ReferenceTag = "Длины эталонов";
    }
}

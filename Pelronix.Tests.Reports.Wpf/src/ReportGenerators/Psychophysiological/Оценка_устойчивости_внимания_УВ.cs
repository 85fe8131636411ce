/*
 * Report generator that keeps the base report body and adds an array table of per-block errors,
 * misses and mean reaction times. CreateErrorsTable builds a header row numbered 1 to 12, then
 * three data rows read from TestResults under fixed tags. CreateArrayTableRow turns an int or
 * float array into strings and throws ArgumentException for any other value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class Оценка_устойчивости_внимания_УВ : GenericReportGenerator
    {
        public Оценка_устойчивости_внимания_УВ()
            : base(TestType.Оценка_устойчивости_внимания_УВ)
        {
            TestType = TestType.Оценка_устойчивости_внимания_УВ;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            var baseBlocks = base.CreateReportBody(info, results);
            var errorsTable = CreateErrorsTable(results);
            // Append yields the base blocks first and the errors table last; the table is already
            // built at this point, before the sequence is enumerated.
            return baseBlocks.Append(errorsTable);
        }

        protected virtual Block CreateErrorsTable(TestResults results)
        {
            var table = new ResultsArrayTable();
            // The header row always has 12 columns, whatever the lengths of the data arrays.
            table.Rows.Add(
                new ResultsArrayTableRow
                {
                    Header = "Блоки",
                    Values = Enumerable.Range(1, 12).Select(v => v.ToString())
                });
            table.Rows.Add(CreateArrayTableRow("Ошибок", results[ErrorsTag]));
            table.Rows.Add(CreateArrayTableRow("Пропусков", results[MissingsTag]));
            table.Rows.Add(CreateArrayTableRow("Ср. время реакции, с", results[TimesTag]));
            return table.CreateDocumentBlock();
        }

        protected ResultsArrayTableRow CreateArrayTableRow(string header, TestResultValue resultsValue, string formatter = "f3")
        {
            var row = new ResultsArrayTableRow();
            row.Header = header;
            // Ints use default formatting and floats use formatter, so with the default f3 the
            // value 0.4567 prints as 0.457, with the current culture's decimal separator.
            if (resultsValue.IsTypeOf<int[]>())
                row.Values = resultsValue.IntArray.Select(v => v.ToString()).ToArray();
            else if (resultsValue.IsTypeOf<float[]>())
                row.Values = resultsValue.FloatArray.Select(v => v.ToString(formatter)).ToArray();
            else
                throw new ArgumentException();
            return row;
        }

        private static readonly string ErrorsTag = "Количество ошибок по блокам";
        private static readonly string MissingsTag = "Количество пропусков по блокам";
        private static readonly string TimesTag = "Среднеарифметические времена реагирования по блокам";
    }
}

/*
 * Builds the body of the compatibility poll report. It parses the answers, resolves each testee's
 * name through ITesteeNameFactory and yields one table with a row per named testee, marking "Да"
 * in the column that matches the answer. A testee whose name comes back null gets no row. When no
 * answers are parsed, the body is a single message paragraph instead of a table. CreateReportBody
 * is an iterator, so parsing and name lookups run only when the caller enumerates the blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.ResultParsers.Compatibility;
using System.Windows;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Compatibility
{
    class CompatibilityReportGenerator : GenericReportGenerator
    {
        private ITesteeNameFactory _testeeNameFactory;
        public CompatibilityReportGenerator(ITesteeNameFactory testeeNameFactory)
            : base(TestType.Опрос_совместимости)
        {
            _testeeNameFactory = testeeNameFactory;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            var answers = Parser.ParseResults(results).ToArray();
            // With no answers the report says there are no candidates. If answers exist but every
            // name is null, the table has only its header row.
            if (answers == null || answers.Length == 0)
            {
                yield return new Paragraph(new Run("Нет подходящих кандидатур для опроса"))
                {
                    FontSize = 14,
                    FontWeight = FontWeights.Medium
                };
                yield break;
            }
            var table = createTable();
            // The background alternates between White and LightGray for each added row, starting
            // with white. Skipped testees don't change it, so the stripes stay unbroken.
            Brush rowColor = Brushes.White;
            foreach (var answer in answers)
            {
                string name = _testeeNameFactory.GetName(answer.TesteeId);
                if (name != null)
                {
                    var rowInfo = new TableRowInfo(name, answer);
                    addTableRow(table, rowInfo, rowColor);

                    rowColor = rowColor == Brushes.White ? Brushes.LightGray : Brushes.White;
                }
            }

            yield return table;
        }

        private void addTableRow(Table table, TableRowInfo rowInfo, Brush background)
        {
            // Gives "Да" in each column whose poll value equals the answer and leaves the other
            // cells empty.
            var toString = new Func<PollResult, PollResult, string>((value, cellValue) => value == cellValue ? "Да" : "");
            var row = new TableRow() { FontWeight = FontWeights.Normal, Background = background };
            row.Cells.Add(createTableCell(rowInfo.FullName, TextAlignment.Left, ZeroThickness));
            row.Cells.Add(createTableCell(toString(rowInfo.Answer.AnswerValue, PollResult.Agree), TextAlignment.Center, ZeroThickness));
            row.Cells.Add(createTableCell(toString(rowInfo.Answer.AnswerValue, PollResult.Disagree), TextAlignment.Center, ZeroThickness));
            row.Cells.Add(createTableCell(toString(rowInfo.Answer.AnswerValue, PollResult.NoMatter), TextAlignment.Center, ZeroThickness));
            // Rows go into the single row group that createTable adds before it writes the header,
            // so the header stays first.
            table.RowGroups[0].Rows.Add(row);
        }

        private Table createTable()
        {
            var table = new Table() { FontSize = 12, CellSpacing = 0 };
            // Star widths of 3:1:1:1 give the name column half the table width and each answer
            // column a sixth.
            table.Columns.Add(new TableColumn() { Width = new GridLength(3, GridUnitType.Star) });
            table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star) });
            table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star) });
            table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star) });

            var rowGroup = new TableRowGroup();
            table.RowGroups.Add(rowGroup);
            createColumnHeaders(table);

            return table;
        }

        private void createColumnHeaders(Table table)
        {
            // Header cells get 1-unit top and bottom borders. Data rows use ZeroThickness, so only
            // the header is ruled.
            var headerBorderThickness = new Thickness(0, 1, 0, 1);
            var row = new TableRow() { Background = Brushes.LightGray, FontWeight = FontWeights.Bold };
            row.Cells.Add(createTableCell("Ф.И.О.", TextAlignment.Left, headerBorderThickness));
            row.Cells.Add(createTableCell("Согласен", TextAlignment.Center, headerBorderThickness));
            row.Cells.Add(createTableCell("Не согласен", TextAlignment.Center, headerBorderThickness));
            row.Cells.Add(createTableCell("Не возражаю", TextAlignment.Center, headerBorderThickness));
            table.RowGroups[0].Rows.Add(row);
        }

        /// <summary>
        /// Each cell holds one paragraph with a 3-unit margin and the given alignment, and a black
        /// border drawn at the given thickness.
        /// </summary>
        private static TableCell createTableCell(string title, TextAlignment alignment, Thickness borderThickness)
        {
            var cell = new TableCell()
            {
                BorderBrush = Brushes.Black,
                BorderThickness = borderThickness
            };
            var paragraph = new Paragraph(new Run(title))
            {
                Margin = TableCellMargin,
                TextAlignment = alignment
            };
            cell.Blocks.Add(paragraph);
            return cell;
        }

        private static readonly Thickness TableCellMargin = new Thickness(3);
        private static readonly Thickness ZeroThickness = new Thickness(0);

        /// <summary>
        /// Pairs the resolved name with its parsed answer for addTableRow.
        /// </summary>
        private class TableRowInfo
        {
            public TableRowInfo(string fullName, AnswerInfo answer)
            {
                Answer = answer;
                FullName = fullName;
            }

            public AnswerInfo Answer
            {
                get;
                set;
            }

            public string FullName
            {
                get;
                set;
            }
        }
    }
}

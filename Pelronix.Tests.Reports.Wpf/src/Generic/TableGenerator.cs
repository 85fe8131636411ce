/*
 * Builds a WPF flow-document Table from rows collected in advance. The constructor fixes the
 * column count and creates one ColumnProperties per column, which callers may adjust before adding
 * rows. AddRow with strings turns each text into a Paragraph styled from the matching column,
 * while AddRow with paragraphs stores them as given. CreateTable then emits one TableColumn per
 * column and one bordered TableCell per stored paragraph, in the order the rows were added.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.Generic
{
    public class TableGenerator
    {
        /// <summary>
        /// One array per added row; arrays may differ in length, and each becomes a TableRow with
        /// exactly that many cells.
        /// </summary>
        private List<Paragraph[]> _rowCells = new List<Paragraph[]>();

        public TableGenerator(int columnsCount)
        {
            Columns = createColumnProperties(columnsCount);
        }

        public ColumnProperties[] Columns { get; }
        public double FontSize { get; set; } = 12;

        public TableGenerator AddRow(params string[] cellsText)
        {
            // A text array longer than Columns throws IndexOutOfRangeException in the loop below;
            // a shorter one gives a row with fewer cells than columns.
            Paragraph[] cells = new Paragraph[cellsText.Length];
            for (int i = 0; i < cellsText.Length; i++)
            {
                var paragraph = new Paragraph(new Run(cellsText[i]));
                // Column settings are read when the row is added, so changing Columns afterwards
                // does not restyle rows already stored.
                paragraph.TextAlignment = Columns[i].TextAlignment;
                paragraph.FontSize = Columns[i].FontSize;
                paragraph.FontWeight = Columns[i].FontWeight;
                paragraph.Margin = new Thickness(3, 2, 1, 2);
                cells[i] = paragraph;
            }
            _rowCells.Add(cells);
            return this;
        }

        public TableGenerator AddRow(params Paragraph[] cells)
        {
            // These paragraphs get no column styling, margin or font settings from Columns.
            _rowCells.Add(cells);
            return this;
        }

        public Table CreateTable()
        {
            var table = new Table();
            // This is the table-wide size; paragraphs from the string overload set their own
            // column FontSize, which takes precedence over it.
            table.FontSize = FontSize;
            table.CellSpacing = 0;
            table.BorderBrush = Brushes.Black;
            table.BorderThickness = new Thickness(0.5);


            var rowGroup = new TableRowGroup();
            table.RowGroups.Add(rowGroup);

            // Widths default to 1 star, so unless changed the columns share the available width
            // equally.
            for (int i = 0; i < Columns.Length; i++)
            {
                table.Columns.Add(new TableColumn { Width = Columns[i].Width });
            }

            foreach (var cells in _rowCells)
            {
                var row = new TableRow();
                for (int i = 0; i < cells.Length; i++)
                {
                    var tableCell = new TableCell();
                    tableCell.Blocks.Add(cells[i]);
                    tableCell.BorderThickness = new Thickness(0.5);
                    tableCell.BorderBrush = Brushes.Black;
                    row.Cells.Add(tableCell);
                }
                rowGroup.Rows.Add(row);
            }
            return table;
        }

        private ColumnProperties[] createColumnProperties(int columnsCount)
        {
            var properties = new ColumnProperties[columnsCount];
            for (int i = 0; i < columnsCount; i++)
            {
                properties[i] = new ColumnProperties();
            }
            return properties;
        }

        public class ColumnProperties
        {
            public FontWeight FontWeight { get; set; } = FontWeights.Normal;
            public double FontSize { get; set; } = 12;
            public TextAlignment TextAlignment { get; set; } = TextAlignment.Center;
            public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
        }
    }
}

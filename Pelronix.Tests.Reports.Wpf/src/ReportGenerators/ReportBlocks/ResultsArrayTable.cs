/*
 * Lays out labelled rows of string values as a bordered grid: one bold header cell followed by one
 * centred cell per value.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Collections.Generic;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks
{
  public class ResultsArrayTableRow
  {
    public string Header { get; set; }
    public IEnumerable<string> Values { get; set; }
  }

  public class ResultsArrayTable
  {
    static private readonly Thickness TableCellBorderThickness = new Thickness(1);

    /// <summary>
    /// Only the header column is declared, with this width; value cells follow it in each row, and
    /// rows may differ in length.
    /// </summary>
    public GridLength HeaderColumnWidth { get; set; } = new GridLength(100);

    public List<ResultsArrayTableRow> Rows { get; set; } = new List<ResultsArrayTableRow>();

    public Block CreateDocumentBlock()
    {
      Table table = new Table();
      table.CellSpacing = 0;
      table.FontSize = 12;
      table.Columns.Add(new TableColumn() { Width = HeaderColumnWidth });

      TableRowGroup rowGroup = new TableRowGroup();
      table.RowGroups.Add(rowGroup);

      foreach (var rowData in Rows)
      {
        var row = new TableRow();
        rowGroup.Rows.Add(row);

        row.Cells.Add(createTableCell(rowData.Header, FontWeights.Bold));
        // A row whose Values is null makes this foreach throw NullReferenceException.
        foreach (var value in rowData.Values)
        {
          row.Cells.Add(createTableCell(value, FontWeights.Normal));
        }
      }

      return table;
    }

    private TableCell createTableCell(string content, FontWeight fontWeight)
    {
      return new TableCell()
      {
        FontWeight = fontWeight,
        BorderBrush = Brushes.Black,
        BorderThickness = TableCellBorderThickness,
        Blocks =
        {
          new Paragraph(new Run(content))
          {
            TextAlignment = TextAlignment.Center
          }
        }
      };
    }
  }
}

/*
 * Builds the signature footer as a three-column table set 30 units below the preceding content.
 * Each row has a right-aligned caption, an underline for signing in the Auto-width middle column,
 * and a left-aligned name or note; the middle row holds only the centred stamp mark.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks
{
  public static class Footer
  {
    public static Block Create(string userName)
    {
      // Each text cell wraps one paragraph with a 5-unit left margin and the given alignment.
      Func<string, TextAlignment, TableCell> createCell = (string text, TextAlignment alignment) =>
      {
        var paragraph = new Paragraph()
        {
          Margin = new Thickness(5, 1, 1, 1),
          TextAlignment = alignment,
        };
        paragraph.Inlines.Add(new Run(text));

        return new TableCell()
        {
          Blocks = { paragraph },
        };
      };

      var table = new Table();
      table.Margin = new Thickness(0, 30, 0, 0);
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Auto) });
      table.Columns.Add(new TableColumn());
      var rowGroup = new TableRowGroup();
      table.RowGroups.Add(rowGroup);

      var tableRow = new TableRow();
      tableRow.Cells.Add(createCell("Тестирование проводил:", TextAlignment.Right));
      tableRow.Cells.Add(createCell("___________________", TextAlignment.Center));
      tableRow.Cells.Add(createCell(userName, TextAlignment.Left));
      rowGroup.Rows.Add(tableRow);

      tableRow = new TableRow();
      // Empty outer cells keep the stamp mark in the middle column, under the signature lines.
      tableRow.Cells.Add(new TableCell());
      tableRow.Cells.Add(createCell("М.П.", TextAlignment.Center));
      tableRow.Cells.Add(new TableCell());
      rowGroup.Rows.Add(tableRow);

      tableRow = new TableRow();
      tableRow.Cells.Add(createCell("Ознакомлен:", TextAlignment.Right));
      tableRow.Cells.Add(createCell("___________________", TextAlignment.Center));
      tableRow.Cells.Add(createCell("(подпись испытуемого)", TextAlignment.Left));
      rowGroup.Rows.Add(tableRow);

      return new Section() { Blocks = { table } };
    }
  }
}

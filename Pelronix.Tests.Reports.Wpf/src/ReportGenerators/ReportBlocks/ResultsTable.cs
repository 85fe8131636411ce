/*
 * Turns a TestResults set into a two-column table of indicator names and formatted values, with a
 * bold header row and alternating row shading. Results must be set before CreateDocumentBlock is
 * called. Each value is filtered by its metadata, skipped if it is an array, formatted by its
 * stored type and labelled with its dimension when one is given.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks
{
  public class ResultsTable
  {
    static private readonly Thickness TableCellMargin = new Thickness(3);
    static private readonly Thickness ZeroThickness = new Thickness(0);

    public ResultsTable(){}

    public TestResults Results { get; set; }

    public Block CreateDocumentBlock()
    {
      var table = new Table();
      var rowGroup = new TableRowGroup();
      var oddRowBackground = Brushes.LightGray;
      table.FontSize = 12;
      table.CellSpacing = 0;
      // The name column takes five parts of the width and the value column one.
      table.Columns.Add(new TableColumn() { Width = new GridLength(5, GridUnitType.Star) });
      table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star) });
      table.RowGroups.Add(rowGroup);

      addTableColumnsHeaders(rowGroup);

      foreach (var result in Results.Values)
      {
        // Results without metadata are shown; only metadata with ShowInReport false hides a row.
        var resultMetaData = ResultsMetadata.Get(Results.Test, result.Key);
        if (resultMetaData != null &&
              resultMetaData.ShowInReport == false)
        {
          continue;
        }
        
        if (result.IsArray)
        {
          continue; // Array results must be displayed in a separate table.
        }

        string formattedValue = formatValue(result);

        // A dimension is appended to the label, so a key "Time" with dimension "ms" shows as
        // "Time, (ms)".
        string displayKey = result.Key;
        if (resultMetaData != null &&
            string.IsNullOrEmpty(resultMetaData.Dimension) == false)
        {
          displayKey += ", (" + resultMetaData.Dimension + ")";
        }

        addTableRow(rowGroup, displayKey, formattedValue, oddRowBackground);
        // Toggles the shade after each shown row, so the first data row is light gray and the next
        // white; skipped results do not affect the pattern.
        oddRowBackground = (oddRowBackground == Brushes.White) ? Brushes.LightGray : Brushes.White;
      }

      return table;
    }

    static private void addTableColumnsHeaders(TableRowGroup rowGroup)
    {
      // Header cells get top and bottom borders only; data rows use zero-thickness borders.
      var headerBorderThickness = new Thickness(0, 1, 0, 1);

      var headerRow = new TableRow();
      headerRow.FontWeight = FontWeights.Bold;
      headerRow.Cells.Add(createTableCell("Тестовые показатели", TextAlignment.Left, headerBorderThickness));
      headerRow.Cells.Add(createTableCell("Значения", TextAlignment.Center, headerBorderThickness));
      rowGroup.Rows.Add(headerRow);
    }

    static private void addTableRow(
      TableRowGroup    rowGroup,
      string           title,
      string           value,
      Brush            background)
    {
      var valueRow = new TableRow();
      valueRow.FontWeight = FontWeights.Normal;
      valueRow.Background = background;
      valueRow.Cells.Add(createTableCell(title, TextAlignment.Left, ZeroThickness));
      valueRow.Cells.Add(createTableCell(value, TextAlignment.Center, ZeroThickness));

      rowGroup.Rows.Add(valueRow);
    }
    static private TableCell createTableCell(
      string title, 
      TextAlignment alignment, 
      Thickness borderThickness)
    {
      var cell = new TableCell();
      cell.BorderBrush = Brushes.Black;
      cell.BorderThickness = borderThickness;

      var paragraph = new Paragraph(new Run(title))
      {
        Margin = TableCellMargin,
        TextAlignment = alignment
      };

      cell.Blocks.Add(paragraph);

      return cell;
    }

    /// <summary>
    /// Picks the formatting by stored type; any type other than int, float or string throws
    /// ArgumentException.
    /// </summary>
    private static string formatValue(TestResultValue value)
    {
      if (value.IsTypeOf<int>())
      {
        return value.Int.ToString();
      }
      else if (value.IsTypeOf<float>())
      {
        return formatFloat(value.Float);
      }
      else if (value.IsTypeOf<string>())
      {
        return value.String;
      }

      throw new ArgumentException();
    }

    /// <summary>
    /// Values within ±10 get three decimals and larger ones get one, always with a dot separator:
    /// 3.14159 gives "3.142" and 123.456 gives "123.5".
    /// </summary>
    static private string formatFloat(float value)
    {
      string format = "f1";
      if (Math.Abs(value) <= 10)
      {
        format = "f3";
      }

      return value.ToString(format, CultureInfo.InvariantCulture);
    }
  }
}

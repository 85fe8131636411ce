/*
 * Renders one row per recorded action as a bordered table: sequence number, signal type,
 * presentation time and reaction time, plus resistance when Resistance is set. Callers fill the
 * parallel arrays first; CreateDocumentBlock then builds the header group and appends the data
 * group after it.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks
{
  public class GedPressTable
  {
    /// <summary>
    /// The arrays are read by the same index, so TimeSamples, Reactions and a non-null Resistance
    /// each need at least Actions.Length elements, or fillTable throws IndexOutOfRangeException.
    /// </summary>
    public int[] Actions { get; set; }
    public int[] TimeSamples { get; set; }
    public float[] Reactions { get; set; }
    public int[] Resistance { get; set; }

    /// <summary>
    /// Evaluated at each call, so setting Resistance after construction still adds the column;
    /// header and data rows both test it, which keeps their cell counts equal.
    /// </summary>
    private Func<bool> _hasResistanceColumn;

    public GedPressTable()
    {
      _hasResistanceColumn = () => this.Resistance != null;
    }

    public Block CreateDocumentBlock()
    {
      var result = createTable();
      fillTable(result);

      return result;
    }

    private TableCell createTextCell(string text, FontWeight fontWeight)
    {
      return new TableCell()
      {
        BorderThickness = new Thickness(0.5),
        BorderBrush = Brushes.Black,
        TextAlignment = TextAlignment.Center,
        Padding = new Thickness(0, 3, 0, 1.5),
        Blocks =
        {
          new Paragraph(new Run(text)) { FontWeight = fontWeight }
        }
      };
    }

    /// <summary>
    /// Codes 0 to 4 map to fixed labels; any other code gets a fallback label instead of throwing.
    /// </summary>
    static private string mapSignalType(int value)
    {
      switch (value)
      {
        case 0: return "Без предупреждения";
        case 1: return "С предупреждением";
        case 2: return "Предупреждение";
        case 3: return "Удлиненный";
        case 4: return "Пустое нажатие";
        default: return "Неизвестное действие";
      }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, padding only minutes and seconds: 3725 gives
    /// "1:02:05".
    /// </summary>
    static private string mapTime(int time)
    {
      var hour = Math.DivRem(time, 3600, out time);
      var minute = Math.DivRem(time, 60, out time);
      var second = time;

      return $"{hour}:{minute:d2}:{second:d2}";
    }

    /// <summary>
    /// NaN, zero and negative times print as "-/-"; others get three decimals in the current
    /// culture, so 0.4567 prints as 0.457 or 0,457.
    /// </summary>
    static private string mapReactionTime(float time)
    {
      if (float.IsNaN(time) || time <= 0.0f)
      {
        return "-/-";
      }

      return time.ToString("f3");
    }

    /// <summary>
    /// Zero or negative resistance prints as "-/-".
    /// </summary>
    static private string mapResistance(int value)
    {
      if (value <= 0)
      {
        return "-/-";
      }

      return value.ToString();
    }

    private void fillTable(Table table)
    {
      var dataRowGroup = new TableRowGroup();
      table.RowGroups.Add(dataRowGroup);

      // The row count comes from Actions alone; time cells are bold.
      for (int i = 0; i < Actions.Length; i++)
      {
        var row = new TableRow();
        row.Cells.Add(createTextCell((i + 1).ToString(), FontWeights.Normal));
        row.Cells.Add(createTextCell(mapSignalType(Actions[i]), FontWeights.Normal));
        row.Cells.Add(createTextCell(mapTime(TimeSamples[i]), FontWeights.Bold));
        row.Cells.Add(createTextCell(mapReactionTime(Reactions[i]), FontWeights.Normal));

        if (_hasResistanceColumn())
        {
          row.Cells.Add(createTextCell(mapResistance(Resistance[i]), FontWeights.Normal));
        }

        dataRowGroup.Rows.Add(row);
      }
    }

    private Table createTable()
    {
      var table = new Table()
      {
        FontSize = 12,
        BorderThickness = new Thickness(1),
        BorderBrush = Brushes.Black,
        CellSpacing = 0,
      };

      // Add columns
      table.Columns.Add(new TableColumn() { Width = new GridLength(40) });
      // These three columns share the width left after the 40-unit number column; a fifth is added
      // below only together with its header cell.
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());

      // Add table header
      var headerRow = new TableRow();
      headerRow.Cells.Add(createTextCell("#", FontWeights.Bold));
      headerRow.Cells.Add(createTextCell("Тип сигнала", FontWeights.Bold));
      headerRow.Cells.Add(createTextCell("Время предъявления сигнала", FontWeights.Bold));
      headerRow.Cells.Add(createTextCell("Время реагирования, [c]", FontWeights.Bold));

      if (_hasResistanceColumn())
      {
        table.Columns.Add(new TableColumn());
        headerRow.Cells.Add(createTextCell("Сопротивление, кОм", FontWeights.Bold));
      }

      var headerRowGroup = new TableRowGroup();
      headerRowGroup.Rows.Add(headerRow);
      table.RowGroups.Add(headerRowGroup);

      return table;
    }
  }
}

/*
 * Builds a press-response table whose four data columns hold numbered values tagged Black or Red.
 * Callers fill the columns through the indexer; CreateDocumentBlock then creates two header rows
 * and one data row per position up to the longest column. Each value goes into a cell chosen by
 * its column and colour. Task 1 shows only black values and Task 2 only red ones, while Tasks 3
 * and 4 each split into a red cell and a black cell; black numbers are bold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks
{
  public class PvPuPressTable
  {
    public enum Color
    {
      Black,
      Red,
    }

    public class ColumnCellValue
    {
      public int Number { get; set; }
      public Color Color { get; set; }
    }

    public class Column
    {
      public List<ColumnCellValue> Values { get; } = new List<ColumnCellValue>();
    }

    /// <summary>
    /// Always four columns, created in the constructor; the indexer accepts 0 to 3, and List throws
    /// ArgumentOutOfRangeException for any other index.
    /// </summary>
    private List<Column> _columns = new List<Column>();

    public PvPuPressTable()
    {
      _columns.Add(new Column());
      _columns.Add(new Column());
      _columns.Add(new Column());
      _columns.Add(new Column());
    }

    public Column this[int columnIndex]
    {
      get => _columns[columnIndex];
    }

    /// <summary>
    /// createTable runs first so the header group precedes the data group; the fill calls use cell
    /// indexes 1 to 6, since cell 0 holds the row number.
    /// </summary>
    public Block CreateDocumentBlock()
    {
      var table = createTable();
      var dataRowGroup = createTableCells(table);

      fillTableColumn12(dataRowGroup, _columns[0], 1, Color.Black);
      fillTableColumn12(dataRowGroup, _columns[1], 2, Color.Red);
      fillTableColumn34(dataRowGroup, _columns[2], 3, 4);
      fillTableColumn34(dataRowGroup, _columns[3], 5, 6);

      return table;
    }

    /// <summary>
    /// Position i of the column lands in data row i, so a value whose colour differs from the
    /// target leaves that row's cell empty; a red value in column 0, for example, is shown nowhere.
    /// </summary>
    private void fillTableColumn12(TableRowGroup dataRowGroup, Column data, int cellIndex, Color targetColor)
    {
      for (int i = 0; i < data.Values.Count; i++)
      {
        var columnValue = data.Values[i];

        if (columnValue.Color == targetColor)
        {
          var paragraph = new Paragraph(new Run(columnValue.Number.ToString()));
          if (targetColor == Color.Black)
          {
            paragraph.FontWeight = FontWeights.Bold;
          }

          dataRowGroup.Rows[i].Cells[cellIndex].Blocks.Add(paragraph);
        }
      }
    }


    /// <summary>
    /// Every value is shown: red values go to the red cell in normal weight, black values to the
    /// black cell in bold.
    /// </summary>
    private void fillTableColumn34(TableRowGroup dataRowGroup, Column data, int redCellIndex, int blackCellIndex)
    {
      for (int i = 0; i < data.Values.Count; i++)
      {
        var columnValue = data.Values[i];
        var paragraph = new Paragraph(new Run(columnValue.Number.ToString()));

        if (columnValue.Color == Color.Red)
        {
          dataRowGroup.Rows[i].Cells[redCellIndex].Blocks.Add(paragraph);
        }
        else
        {
          paragraph.FontWeight = FontWeights.Bold;
          dataRowGroup.Rows[i].Cells[blackCellIndex].Blocks.Add(paragraph);
        }
      }
    }


    private TableCell createEmptyCell(int columnSpan = 1)
    {
      return new TableCell()
      {
        BorderThickness = new Thickness(0.5),
        BorderBrush = Brushes.Black,
        TextAlignment = TextAlignment.Center,
        Padding = new Thickness(0, 3, 0, 1.5),
        ColumnSpan = columnSpan,
      };
    }

    private TableCell createTextCell(string text, FontWeight fontWeight, int columnSpan = 1)
    {
      var result = createEmptyCell(columnSpan);
      result.Blocks.Add(
        new Paragraph(new Run(text))
        {
          FontWeight = fontWeight
        });

      return result;
    }

    /// <summary>
    /// One row per position of the longest column, so columns of 3, 5, 0 and 2 values give 5 rows.
    /// Each row gets a number cell plus one empty cell for each of the other six columns, so the
    /// fill methods can write into any of them.
    /// </summary>
    private TableRowGroup createTableCells(Table table)
    {
      var rowsCount = _columns.Select(c => c.Values.Count).Max();
      var dataRowGroup = new TableRowGroup();
      table.RowGroups.Add(dataRowGroup);

      for (int i = 0; i < rowsCount; i++)
      {
        var row = new TableRow();
        row.Cells.Add(createTextCell((i+1).ToString(), FontWeights.Normal));
        for (int j = 0; j < table.Columns.Count - 1; j++)
        {
          row.Cells.Add(createEmptyCell());
        }

        dataRowGroup.Rows.Add(row);
      }

      return dataRowGroup;
    }

    private Table createTable()
    {
      var table = new Table()
      {
        FontSize = 12,
        BorderThickness = new Thickness(1),
        BorderBrush = Brushes.Black,
        CellSpacing = 0
      };

      // Add columns
      table.Columns.Add(new TableColumn() { Width = new GridLength(100) });
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());

      // Add table header
      var headerCell = createEmptyCell();
      // Spanning two rows lets the second header row start under Task 1, so its six cells line up
      // with columns 1 to 6; the top margin lowers the caption within the taller cell.
      headerCell.RowSpan = 2;
      headerCell.Blocks.Add(new Paragraph(new Run("N реагирования"))
      {
        Margin = new Thickness(0, 11, 0, 0),
      });
      var firstRow = new TableRow();
      firstRow.Cells.Add(headerCell);
      firstRow.Cells.Add(createTextCell("Задание 1", FontWeights.Bold));
      firstRow.Cells.Add(createTextCell("Задание 2", FontWeights.Bold));
      // Tasks 3 and 4 span two columns each, covering their red and black sub-columns.
      firstRow.Cells.Add(createTextCell("Задание 3", FontWeights.Bold, 2));
      firstRow.Cells.Add(createTextCell("Задание 4", FontWeights.Bold, 2));

      var secondRow = new TableRow();
      secondRow.Cells.Add(createTextCell("Черное", FontWeights.Bold));
      secondRow.Cells.Add(createTextCell("Красное", FontWeights.Bold));
      secondRow.Cells.Add(createTextCell("Красное", FontWeights.Normal));
      secondRow.Cells.Add(createTextCell("Черное", FontWeights.Bold));
      secondRow.Cells.Add(createTextCell("Красное", FontWeights.Normal));
      secondRow.Cells.Add(createTextCell("Черное", FontWeights.Bold));

      var headerRowGroup = new TableRowGroup();
      headerRowGroup.Rows.Add(firstRow);
      headerRowGroup.Rows.Add(secondRow);
      table.RowGroups.Add(headerRowGroup);

      return table;
    }
  }
}

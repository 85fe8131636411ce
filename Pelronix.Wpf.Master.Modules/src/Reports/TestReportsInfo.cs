/*
 * The stored results of one test in the reports tree, with the group node it belongs to.
 */
using Pelronix.Data.Entities;
using Metadata = Pelronix.Tests.Metadata;

namespace Pelronix.Wpf.Master.Modules.Reports
{
  /// <summary>
  /// Результаты теста в дереве отчётов
  /// </summary>
  public class TestReportsInfo
  {
    public TestReportsInfo( TestResults sourceEntitie )
    {
      SourceEntitie = sourceEntitie;
      Title = Metadata.GetTestName(sourceEntitie.TestType);
    }

    /// <summary>
    /// Сохранённые результаты теста
    /// </summary>
    public TestResults SourceEntitie { get; }

    /// <summary>
    /// Название теста
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Группа, в которой выполнен тест (задаёт дерево отчётов)
    /// </summary>
    public TestGroupReportsInfo Group { get; set; }
  }
}

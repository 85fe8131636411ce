/*
 * A stored test group of the testee in the reports tree: the group entity, its title and the
 * results of its tests.
 */
using System.Collections.ObjectModel;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Reports
{
  /// <summary>
  /// Группа тестов в дереве отчётов
  /// </summary>
  public class TestGroupReportsInfo
  {
    public TestGroupReportsInfo( TestGroup sourceEntitie, string title )
    {
      SourceEntitie = sourceEntitie;
      Title = title;
    }

    /// <summary>
    /// Сохранённая группа тестов
    /// </summary>
    public TestGroup SourceEntitie { get; }

    /// <summary>
    /// Название группы
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Результаты тестов группы
    /// </summary>
    public ObservableCollection<TestReportsInfo> Tests { get; } = new ObservableCollection<TestReportsInfo>();
  }
}

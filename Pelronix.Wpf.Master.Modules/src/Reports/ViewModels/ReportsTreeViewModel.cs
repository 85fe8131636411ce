/*
 * The tree of a testee's test groups and their tests. The view hands the chosen node to SelectNode,
 * which turns it into SelectedResults: a group alone, or a test with its group.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.Reports.ViewModels
{
  /// <summary>
  /// Дерево отчётов
  /// </summary>
  public class ReportsTreeViewModel : BindableBase, IReportsTree
  {
    private ReportsTreeSelectedData _selectedResults;

    /// <summary>
    /// Группы тестов испытуемого
    /// </summary>
    public ObservableCollection<TestGroupReportsInfo> TestsGroups { get; } = new ObservableCollection<TestGroupReportsInfo>();

    public ReportsTreeSelectedData SelectedResults
    {
      get => _selectedResults;
      private set => SetProperty(ref _selectedResults, value);
    }

    public void SetTestingResults( IEnumerable<TestGroupReportsInfo> testsGroups )
    {
      SelectedResults = null;
      TestsGroups.Clear();

      foreach(var testsGroup in testsGroups)
        AppendTestGroup(testsGroup);
    }

    public void AppendTestGroup( TestGroupReportsInfo testGroupInfo )
    {
      foreach(var test in testGroupInfo.Tests)
        test.Group = testGroupInfo;

      TestsGroups.Add(testGroupInfo);
    }

    public void AppendTest( TestReportsInfo testInfo )
    {
      var testGroup = TestsGroups.FirstOrDefault(g => g.SourceEntitie.Id == testInfo.SourceEntitie.TestGroupId);
      if(testGroup == null)
        return;

      testInfo.Group = testGroup;
      testGroup.Tests.Add(testInfo);
    }

    /// <summary>
    /// Выбор узла дерева: группы или теста
    /// </summary>
    public void SelectNode( object node )
    {
      if(node is TestReportsInfo test)
        SelectedResults = new ReportsTreeSelectedData(test.Group, test);
      else if(node is TestGroupReportsInfo testGroup)
        SelectedResults = new ReportsTreeSelectedData(testGroup, null);
      else
        SelectedResults = null;
    }
  }
}

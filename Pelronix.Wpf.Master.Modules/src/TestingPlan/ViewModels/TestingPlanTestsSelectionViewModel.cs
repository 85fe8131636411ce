using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Prism.Mvvm;

using Pelronix.Data;
using Pelronix.Tests;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels
{
  /// <summary>
  /// Группы испытаний, добавленные в план. Обязательные испытания группы выбраны всегда,
  /// необязательные пользователь отмечает сам.
  /// </summary>
  public class TestingPlanTestsSelectionViewModel : BindableBase, ITestingPlanTestsSelection
  {
    #region Свойства

    /// <summary>
    /// Добавленные группы испытаний
    /// </summary>
    public ObservableCollection<TestsGroupViewModel> TestsGroups { get; } = new ObservableCollection<TestsGroupViewModel>();

    /// <summary>
    /// Количество выбранных испытаний
    /// </summary>
    public int SelectedTestsCount
    {
      get => _selectedTestsCount;
      private set => SetProperty(ref _selectedTestsCount, value);
    }

    #endregion


    #region Методы

    /// <summary>
    /// Добавление группы испытаний; уже добавленная группа не повторяется
    /// </summary>
    public void AppendTestsGroup( TestingTreeGroupNode node )
    {
      if(TestsGroups.Any(g => g.SourceData.Key == node.Key))
        return;

      var group = new TestsGroupViewModel(node);

      foreach(var test in group.Tests)
        test.PropertyChanged += (o, e) => updateSelectedTestsCount();

      TestsGroups.Add(group);
      updateSelectedTestsCount();
    }

    /// <summary>
    /// Выбранные испытания по группам; группа без выбранных испытаний пропускается
    /// </summary>
    public IEnumerable<TestGroupRun> GetSelectedTests()
    {
      var testsGroups = new List<TestGroupRun>();

      foreach(var group in TestsGroups.Where(g => g.Tests.Any(t => t.IsSelected))) {
        var testsGroup = new TestGroupRun { GroupKey = group.SourceData.Key, GroupTitle = group.SourceData.Title };

        foreach(var test in group.Tests.Where(t => t.IsSelected))
          testsGroup.AddTest(new TestRun(test.SourceData.Test));

        testsGroups.Add(testsGroup);
      }

      return testsGroups;
    }

    /// <summary>
    /// Очистка выбора
    /// </summary>
    public void Clear()
    {
      TestsGroups.Clear();
      updateSelectedTestsCount();
    }

    /// <summary>
    /// Пересчёт выбранных испытаний
    /// </summary>
    private void updateSelectedTestsCount()
    {
      SelectedTestsCount = TestsGroups.Sum(g => g.Tests.Count(t => t.IsSelected));
    }

    #endregion


    #region Поля

    /// <summary>
    /// Количество выбранных испытаний
    /// </summary>
    private int _selectedTestsCount;

    #endregion


    #region Служебные классы

    /// <summary>
    /// Группа испытаний плана
    /// </summary>
    public class TestsGroupViewModel
    {
      public TestsGroupViewModel( TestingTreeGroupNode node )
      {
        SourceData = node;
        Tests = node.Tests.Select(t => new TestViewModel(t)).ToArray();
      }

      public TestingTreeGroupNode SourceData { get; }

      public IEnumerable<TestViewModel> Tests { get; }
    }

    /// <summary>
    /// Испытание группы
    /// </summary>
    public class TestViewModel : BindableBase
    {
      public TestViewModel( TestingTreeTestNode node )
      {
        SourceData = node;
        _isSelected = !node.IsOptional;
      }

      public TestingTreeTestNode SourceData { get; }

      public string Title => Metadata.GetTestName(SourceData.Test);

      /// <summary>
      /// Выбрано ли испытание (снять можно только необязательное)
      /// </summary>
      public bool IsSelected
      {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
      }

      private bool _isSelected;
    }

    #endregion
  }
}

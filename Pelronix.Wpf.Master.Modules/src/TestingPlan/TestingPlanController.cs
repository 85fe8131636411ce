using System.ComponentModel;

using Prism.Ioc;
using Prism.Mvvm;

using Pelronix.Data;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
  /// <summary>
  /// Контроллер управления плана испытаний
  /// </summary>
  public class TestingPlanController : BindableBase, ITestingPlanController
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public TestingPlanController(TestingPlanViewModel viewModels,
      ITestingTreeFactory testingTreeFactory,
      ITestsParametersFactory testParametersFactory)
    {
      _testingTreeFactory = testingTreeFactory;
      _testParametersFactory = testParametersFactory;

      _viewModels = viewModels;
      _viewModels.TestsTree.AppendSelectedNode += (o, e) => { onAppendSelectedTestsGroup(); };
      _viewModels.Tests.PropertyChanged += onTestsPropertyChanged;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Информация о исследуемом
    /// </summary>
    public TesteeShortInfo TesteeInfo
    {
      get => _testeeInfo;
      set => SetProperty(ref _testeeInfo, value);
    }

    /// <summary>
    /// Признак, что выбрано что-то для тестирования
    /// </summary>
    public bool ContainTests
    {
      get => _containTests;
      private set => SetProperty(ref _containTests, value);
    }

    #endregion


    #region Методы

    /// <summary>
    /// Получление план испытаний
    /// </summary>
    public Pelronix.Data.TestingPlan GetTestingPlan()
    {
      if(TesteeInfo == null) {
        return null;
      }

      var testingPlan = new Pelronix.Data.TestingPlan();

      foreach(var testsGroup in _viewModels.Tests.GetSelectedTests()) {
        foreach(var test in testsGroup.Tests) {
         test.Parameters = _testParametersFactory
           .CreateTestParameters(TesteeInfo.Entitie, test.TestType);
        }

        testingPlan.AddTestsGroup(testsGroup);
      }

      return testingPlan;
    }

    /// <summary>
    /// Очистка план испытаний
    /// </summary>
    public void Clear()
    {
      TesteeInfo = null;
      _viewModels.TesteeInfo.SourceData = null;
      _viewModels.Tests.Clear();
      _viewModels.TestsTree.Clear();
    }


    /// <summary>
    /// На изминение свойства
    /// </summary>
    protected override void OnPropertyChanged( PropertyChangedEventArgs args )
    {
      if(args.PropertyName == nameof(TesteeInfo))
        setTesteeInfo();

      base.OnPropertyChanged(args);
    }

    /// <summary>
    /// На изменение свойства тестов
    /// </summary>
    private void onTestsPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if(e.PropertyName == nameof(_viewModels.Tests.SelectedTestsCount)) {
        ContainTests = _viewModels.Tests.SelectedTestsCount != 0;
      }
    }

    /// <summary>
    /// Добавление выбранной группы тестов
    /// </summary>
    public void onAppendSelectedTestsGroup()
    {
      if(_viewModels.TestsTree.SelectedNode != null) {
        _viewModels.Tests.AppendTestsGroup(_viewModels.TestsTree.SelectedNode);
      }
    }

    /// <summary>
    /// Установка информацию о исследуемом
    /// </summary>
    protected void setTesteeInfo()
    {
      _viewModels.TesteeInfo.SourceData = _testeeInfo;
      _viewModels.Tests.Clear();

      if(_testeeInfo != null) {
        var testingTree = _testingTreeFactory.GetTestingTreeNode(_testeeInfo.Entitie);
        _viewModels.TestsTree.SetTestingTree(testingTree);

        return;
      }

      _viewModels.TestsTree.Clear();
    }

    #endregion


    #region Поля

    /// <summary>
    /// Представление моделей
    /// </summary>
    private TestingPlanViewModel _viewModels = null;

    /// <summary>
    /// Фабрика дерева тестирования
    /// </summary>
    private ITestingTreeFactory _testingTreeFactory = null;

    /// <summary>
    /// Фабрика параметров тестирования
    /// </summary>
    private ITestsParametersFactory _testParametersFactory = null;

    /// <summary>
    /// Информация о исследуемом
    /// </summary>
    private TesteeShortInfo _testeeInfo = null;

    /// <summary>
    /// Признак, что выбрано что-то для тестирования
    /// </summary>
    private bool _containTests;

    #endregion
  }
}

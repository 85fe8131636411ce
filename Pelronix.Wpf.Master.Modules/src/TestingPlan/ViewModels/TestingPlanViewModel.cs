namespace Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels
{
  /// <summary>
  /// Страница плана испытаний: испытуемый, дерево испытаний и выбранные испытания
  /// </summary>
  public class TestingPlanViewModel
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public TestingPlanViewModel( ITestingPlanTesteeInfo testeeInfo,
      ITestingPlanTree testsTree,
      ITestingPlanTestsSelection tests )
    {
      TesteeInfo = testeeInfo;
      TestsTree = testsTree;
      Tests = tests;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Информация об испытуемом
    /// </summary>
    public ITestingPlanTesteeInfo TesteeInfo { get; }

    /// <summary>
    /// Дерево испытаний
    /// </summary>
    public ITestingPlanTree TestsTree { get; }

    /// <summary>
    /// Выбранные испытания
    /// </summary>
    public ITestingPlanTestsSelection Tests { get; }

    #endregion
  }
}

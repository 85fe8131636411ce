namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
  /// <summary>
  /// Ключи регионов плана испытаний
  /// </summary>
  public static class RegionKeys
  {
    /// <summary>
    /// Регион информации об испытуемом
    /// </summary>
    public static readonly string TestingPlanTesteeInfoRegion = "TestingPlanTesteeInfoRegion";

    /// <summary>
    /// Регион дерева испытаний
    /// </summary>
    public static readonly string TestingPlanTreeRegion = "TestingPlanTreeRegion";

    /// <summary>
    /// Регион выбора испытаний
    /// </summary>
    public static readonly string TestingPlanTestsRegion = "TestingPlanTestsSelectionRegion";
  }
}

namespace Pelronix.Tests.Zenrorel
{
    /// <summary>
    /// Тесты, которые проверки ПВК Зенрорел читают по коду TestType
    /// </summary>
    public enum ZenrorelPvkReserves
    {
        PvPu = TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ
    }
}

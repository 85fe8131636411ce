namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Compatibility
{
    /// <summary>
    /// Ф.И.О. испытуемого по его идентификатору; null - испытуемый не попадает в отчёт
    /// </summary>
    public interface ITesteeNameFactory
    {
        string GetName(int testeeId);
    }
}

/*
 * Kinds of report message, numbered from one: Goal and Conclusion.
 */
namespace Pelronix.Data.Entities
{
    public enum ReportMessageType
    {
        Goal = 1,
        Conclusion = 2
    }
}

/*
 * Defines the two report kinds, Full and Brief, as an enum.
 */
using Pelronix.Wpf.ViewModels;

using Pelronix.Wpf;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    public enum ReportType
    {
        Full,
        Brief
    }
}

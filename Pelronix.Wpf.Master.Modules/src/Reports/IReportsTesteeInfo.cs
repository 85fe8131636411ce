/*
 * Settable short info of the testee whose reports are shown.
 */
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Reports
{
    public interface IReportsTesteeInfo
    {
        TesteeShortInfo SourceData { get; set; }
    }
}

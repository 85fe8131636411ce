/*
 * Plain data carriers for report input: who makes the report, for which organization, and about
 * which testee. Testee starts non-null, so callers can set its fields directly.
 */
using System;
using System.Windows.Media.Imaging;

namespace Pelronix.Tests.Reports.Wpf
{
    public class ReportTesteeInfo
    {
        public string Name { get; set; }
        public DateTime BirthDate { get; set; }
        public BitmapImage Photo { get; set; }
        public string Comment { get; set; }
        public object Entitie { get; set; }
    }

    public class ReportInfo
    {
        public string UserName { get; set; }
        public string OrganizationTitle { get; set; }
        public ReportTesteeInfo Testee { get; set; } = new ReportTesteeInfo();
    }
}

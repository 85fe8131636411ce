/*
 * Code-behind of the report browser view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Reports.Views
{
  public partial class ReportsBrowserView : UserControl
  {
    public ReportsBrowserView()
    {
      InitializeComponent();
    }
  }
}

/*
 * Code-behind of the reports page view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Reports.Views
{
  public partial class ReportsView : UserControl
  {
    public ReportsView()
    {
      InitializeComponent();
    }
  }
}

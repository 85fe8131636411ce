/*
 * Code-behind of the archived testee list view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Список испытуемых в архиве.
    /// </summary>
    public partial class TesteeArchiveSelectionView : UserControl
    {
        public TesteeArchiveSelectionView()
        {
            InitializeComponent();
        }
    }
}

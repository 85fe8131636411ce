/*
 * Code-behind for the testee search view, which moves keyboard focus to the search pattern field
 * once the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;


namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Логика взаимодействия для TesteeFindView.xaml
    /// </summary>
    public partial class TesteeFindView : UserControl
    {
        public TesteeFindView()
        {
            InitializeComponent();

            Loaded += TesteeFindViewLoaded;
        }

        private void TesteeFindViewLoaded(object sender, RoutedEventArgs e)
        {
            PART_SearchPattern.Focus();
        }
    }
}

/*
 * Code-behind for the common testee editor view; its constructor only builds the layout declared
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Логика взаимодействия для TesteeCommonEditorView.xaml
    /// </summary>
    public partial class TesteeCommonEditorView : UserControl
    {
        public TesteeCommonEditorView()
        {
            InitializeComponent();
        }
    }
}

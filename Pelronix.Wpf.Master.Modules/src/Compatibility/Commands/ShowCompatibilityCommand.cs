/*
 * Shows the compatibility of the selected testee: hands the testee to the compatibility viewer and
 * brings its page up. Enabled while a testee is selected; the state is refreshed when the
 * selection changes.
 */
using System.ComponentModel;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Commands
{
    public class ShowCompatibilityCommand : CommandBase
    {
        private ICompatibilityViewer _compatibilityViewer;

        public ShowCompatibilityCommand(ITesteeSelection testeesSelection, ICompatibilityViewer compatibilityViewer)
        {
            TesteesSelection = testeesSelection;
            TesteesSelection.PropertyChanged += onTesteesSelectionPropertyChanged;

            _compatibilityViewer = compatibilityViewer;
        }

        /// <summary>
        /// Выбор испытуемого
        /// </summary>
        protected ITesteeSelection TesteesSelection { get; }

        public override bool CanExecute(object parameter) => TesteesSelection.SelectedTestee != null;

        public override void Execute(object parameter)
        {
            _compatibilityViewer.SetTestee(TesteesSelection.GetSelectedTesteeShortInfo());

            ViewModelLocator.Current.Navigate("Compatibility");
        }

        private void onTesteesSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITesteeSelection.SelectedTestee))
                RaiseCanExecuteChanged();
        }
    }
}

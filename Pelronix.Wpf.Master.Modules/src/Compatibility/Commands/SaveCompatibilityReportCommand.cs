/*
 * Builds the compatibility list of the testee shown in the compatibility viewer and sends it to
 * the print dialog, where it is printed or saved by a file printer (XPS, PDF). Enabled while a
 * testee is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Documents;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Commands
{
    public class SaveCompatibilityReportCommand : CommandBase
    {
        private ICompatibilityViewer _compatibilityViewer;
        private ICompatibilityListReportGenerator _reportGenerator;

        public SaveCompatibilityReportCommand(ICompatibilityViewer compatibilityViewer, ICompatibilityListReportGenerator reportGenerator)
        {
            _reportGenerator = reportGenerator;
            _compatibilityViewer = compatibilityViewer;
            _compatibilityViewer.PropertyChanged += onCompatibilityViewerPropertyChanged;
        }

        /// <summary>
        /// The command stays enabled for a testee with an empty table too. The table's contents are
        /// not checked here.
        /// </summary>
        public override bool CanExecute(object parameter) => _compatibilityViewer.Testee != null;

        public override void Execute(object parameter)
        {
            try
            {
                // The report is built before the dialog opens, so if the generator fails, the user
                // sees the error message without ever seeing the dialog.
                var document = _reportGenerator.CreateReport();
                var printDialog = new PrintDialog();

                // ShowDialog returns a nullable bool, and only an explicit true prints; cancelling
                // or closing the dialog does nothing. The cast requires the generated document to
                // implement IDocumentPaginatorSource; otherwise the InvalidCastException lands in
                // the catch below.
                if (printDialog.ShowDialog() == true)
                    printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, "Список совместимости сотрудника");
            }
            catch (Exception exc)
            {
                // Failures in building, casting or printing are logged and reported to the user
                // rather than propagated.
                AppLog.Current.Error("SaveCompatibilityReportCommand");
                AppLog.Current.Error(exc.Message);
                InteractionService.Current.ShowErrorMessage("Не удалось сохранить список совместимости");
            }
        }

        private void onCompatibilityViewerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Testee changes re-query the enabled state, since CanExecute reads nothing else.
            if (e.PropertyName == nameof(ICompatibilityViewer.Testee))
                RaiseCanExecuteChanged();
        }
    }
}

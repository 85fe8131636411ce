/*
 * Opens the testee editor in edit mode for the selected testee and, on confirmation, saves the
 * changes and writes the photo only if it was replaced. The stored photo is read before the dialog
 * opens and kept as a reference. After the dialog closes, that reference is compared with the
 * controller's photo to decide whether the image has to be written again. A failed save is shown
 * to the user and logged.
 */
using System;
using System.ComponentModel;
using System.Text;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees.Interactions;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class EditTesteeCommand : CommandBase
    {
        private ITesteeSelection _testeeSelection;
        private ITesteeEditorController _editorController;
        private ITesteesRepository _testeesRepository;

        public EditTesteeCommand(ITesteeSelection testeeSelection, ITesteeEditorController editorController, ITesteesRepository testeesRepository)
        {
            _editorController = editorController;
            _testeesRepository = testeesRepository;
            _testeeSelection = testeeSelection;

            _testeeSelection.PropertyChanged += onTesteeSelectionPropertyChanged;
        }


        public override bool CanExecute(object parameter) => _testeeSelection.SelectedTestee != null;

        public override void Execute(object parameter)
        {
            // Loads the stored photo first; when no image is stored the buffer is null and
            // photoOrigin stays null, so the editor opens with no photo.
            byte[] buffer = _testeesRepository.Photos.GetImageData(_testeeSelection.SelectedTestee.Id);
            var photoOrigin = buffer != null ? BitmapImageHelper.CreateImage(buffer) : null;

            // The controller receives the selected testee instance itself, and on confirmation
            // that same instance is passed to Update.
            _editorController.SourceData = _testeeSelection.SelectedTestee;
            _editorController.SourcePhoto = photoOrigin;

            ShowTesteeEditorInteraction interaction = new ShowTesteeEditorInteraction();
            interaction.EditorMode = EditorMode.Edit;
            interaction.EditorController = _editorController;
            interaction.EditorView = ViewModelLocator.Current.ResolveView<ITesteeEditorController>();

            InteractionService.Current.ShowInteractionModel(interaction,
                () =>
                {
                    interaction.EditorView.DataContext = null;
                    interaction.EditorView = null;
                    interaction.EditorController = null;

                    // Unlike the add command, the try also covers the confirmation check, but
                    // nothing inside can throw when the dialog is cancelled, and a cancelled
                    // dialog saves nothing.
                    try
                    {
                        if (interaction.Confirmed == true)
                        {
                            Testee testee = _editorController.SourceData;
                            _testeesRepository.Update(testee);

                            // Compares object identity, not image content. For example, loaded
                            // photo A and a newly picked photo B: B is written. If A is left as it
                            // is, nothing is written. Setting the photo to null also writes
                            // nothing, so the stored image stays.
                            if (!ReferenceEquals(photoOrigin, _editorController.SourcePhoto) && _editorController.SourcePhoto != null)
                            {
                                byte[] photoData = BitmapImageHelper.GetBytes(_editorController.SourcePhoto);
                                _testeesRepository.Photos.SetImageData(testee.Id, photoData);
                            }
                            AppLog.Current.Info(String.Format("Testee updated ({0})", testee.Id));
                        }
                    }
                    catch (Exception ex)
                    {
                        InteractionService.Current.ShowErrorMessage(ErrorMessages.SaveDataFailed);
                        AppLog.Current.Error("*** SAVE DATA EXCEPTION - Testee");
                        AppLog.Current.Error(ex.Message);
                    }
                });
        }

        #region --- Internal ---

        /// <summary>
        /// Only SelectedTestee affects CanExecute, so other selection changes are ignored.
        /// </summary>
        private void onTesteeSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITesteeSelection.SelectedTestee))
                RaiseCanExecuteChanged();
        }

        private class ErrorMessages
        {
            public static readonly string SaveDataFailed = "Не удалось изменить данные испытуемого в БД";
        }

        #endregion
    }
}

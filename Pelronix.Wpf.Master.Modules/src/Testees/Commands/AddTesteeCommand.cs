/*
 * Opens the testee editor in add mode and, once the user confirms, stores the new testee and any
 * chosen photo. The editor controller's data is cleared first, a view is resolved and the
 * interaction service shows the dialog. Its close callback detaches the view and controller, then
 * reads the result from the injected controller. A failed save is shown to the user and logged.
 */
using System;
using System.Text;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees.Interactions;
using Pelronix.Wpf;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class AddTesteeCommand : CommandBase
    {
        private ITesteesRepository _testeesRepository;
        private ITesteeEditorController _editorController;

        public AddTesteeCommand(ITesteesRepository testeesRepository, ITesteeEditorController editorController)
        {
            _testeesRepository = testeesRepository;
            _editorController = editorController;
        }


        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Clears any testee and photo left in the controller so the editor starts with no data.
            _editorController.SourceData = null;
            _editorController.SourcePhoto = null;

            ShowTesteeEditorInteraction interaction = new ShowTesteeEditorInteraction();
            interaction.EditorMode = EditorMode.Add;
            interaction.EditorController = _editorController;
            interaction.EditorView = ViewModelLocator.Current.ResolveView<ITesteeEditorController>();

            InteractionService.Current.ShowInteractionModel(interaction,
                () =>
                {
                    // The interaction's references are dropped before the result is read, which
                    // works because the result comes from the _editorController field, not from
                    // the interaction.
                    interaction.EditorView.DataContext = null;
                    interaction.EditorView = null;
                    interaction.EditorController = null;

                    if (interaction.Confirmed == true)
                    {
                        Testee testee = _editorController.SourceData;
                        // Stamped from the local clock at the moment of confirmation, not when the
                        // editor opened.
                        testee.RegistrationDate = DateTime.Now;
                        try
                        {
                            // Add runs before the photo write because the photo is stored under
                            // testee.Id, which is read only after Add. If Add throws, no photo is
                            // written; if the photo write throws, the testee stays added but the
                            // user still sees the add-failed message.
                            _testeesRepository.Add(testee);

                            if (_editorController.SourcePhoto != null) 
                            {
                                byte[] photoData = BitmapImageHelper.GetBytes(_editorController.SourcePhoto);
                                _testeesRepository.Photos.SetImageData(testee.Id, photoData);
                            }

                            AppLog.Current.Info(String.Format("Testee added ({0})", testee.Id));
                        }
                        catch (Exception ex)
                        {
                            InteractionService.Current.ShowErrorMessage(ErrorMessages.SaveDataFailed);
                            AppLog.Current.Error("*** SAVE DATA EXCEPTION - Testee");
                            AppLog.Current.Error(ex.Message);
                        }
                    }
                });
        }

        #region --- Internal ---

        private class ErrorMessages
        {
            public static readonly string SaveDataFailed = "Не удалось добавить испытуемого в БД";
        }

        #endregion
    }
}

/*
 * Lets the user pick an image file for the testee being edited and places it in the editor
 * controller's SourcePhoto. Photo mirrors SourcePhoto through the controller's PropertyChanged.
 * That way a photo set here, or by the add and edit commands, shows up in whatever is bound to
 * Photo. A file that cannot be loaded leaves the previous photo in place and shows an error.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Microsoft.Win32;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class LoadPhotoCommand : CommandBase
    {
        private ITesteeEditorController _editorController;
        private BitmapImage _photo;

        public LoadPhotoCommand(ITesteeEditorController editorController)
        {
            _editorController = editorController;
            // Never unsubscribed, so the controller keeps this command alive.
            _editorController.PropertyChanged += onEditorControllerPropertyChanged;
        }

        public BitmapImage Photo
        {
            get => _photo;
            set => SetProperty(ref _photo, value);
        }

        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Pictures|*.jpg; *.png; *.bmp";

            bool? dialogResult = dialog.ShowDialog();
            // A cancelled or closed dialog returns false or null, and both end the command without
            // touching the photo.
            if (dialogResult.HasValue == false || dialogResult.Value == false)
                return;

            Uri photoOrigin = new Uri(dialog.FileName, UriKind.Absolute);
            try
            {
                // BitmapImage loads from the file path; an unreadable or non-image file throws,
                // the catch takes any exception, and SourcePhoto keeps its old value.
                _editorController.SourcePhoto = new BitmapImage(photoOrigin);
            }
            catch
            {
                InteractionService.Current.ShowErrorMessage("Не удалось загрузить фотографию испытуемого");
            }
        }

        #region --- Internal ---

        private void onEditorControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // SetProperty raises this command's own change notification, so bindings to Photo
            // follow the controller.
            if (e.PropertyName == nameof(ITesteeEditorController.SourcePhoto))
                Photo = _editorController.SourcePhoto;
        }

        #endregion
    }
}

/*
 * Holds the testee editor dialog's mode, controller and view. Confirmation is allowed only while a
 * controller is set and reports no errors. The accept command is refreshed whenever the controller
 * is replaced or its HasErrors changes.
 */
using System.ComponentModel;
using System.Windows;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions
{
    /// <summary>
    /// Диалог редактора испытуемого: подтвердить можно только данные без ошибок.
    /// </summary>
    public class ShowTesteeEditorInteraction : ConfirmationInteraction
    {
        private EditorMode _editorMode;
        private ITesteeEditorController _editorController;
        private FrameworkElement _editorView;

        /// <summary>
        /// Режим работы редактора.
        /// </summary>
        public EditorMode EditorMode
        {
            get { return _editorMode; }
            set { SetProperty(ref _editorMode, value); }
        }

        /// <summary>
        /// Контроллер редактируемого испытуемого.
        /// </summary>
        public ITesteeEditorController EditorController
        {
            get { return _editorController; }
            set
            {
                // Detaching from the old controller first keeps a replaced controller from still
                // refreshing this dialog. Assigning the same controller again unsubscribes and
                // resubscribes it, which leaves one handler.
                if (_editorController != null)
                    _editorController.PropertyChanged -= onEditorControllerPropertyChanged;

                SetProperty(ref _editorController, value);

                if (_editorController != null)
                    _editorController.PropertyChanged += onEditorControllerPropertyChanged;

                // Refreshed on every assignment, because a null controller or an error-free one
                // changes whether confirmation is possible.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Представление контроллера.
        /// </summary>
        public FrameworkElement EditorView
        {
            get { return _editorView; }
            set { SetProperty(ref _editorView, value); }
        }

        protected override bool CanConfirm()
        {
            return EditorController != null && !EditorController.HasErrors;
        }

        private void onEditorControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the controller are ignored; only HasErrors affects
            // CanConfirm.
            if (e.PropertyName == nameof(ITesteeEditorController.HasErrors))
                AcceptCommand.RaiseCanExecuteChanged();
        }
    }
}

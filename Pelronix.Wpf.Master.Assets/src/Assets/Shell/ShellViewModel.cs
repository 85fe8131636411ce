/*
 * Holds the page shown in the main window and decides whether the application may close. CanClose
 * first lets modules refuse through ShutdownRequestEvent. Depending on AppManager's closing mode,
 * it then either closes without asking or asks the user to confirm.
 */
using Prism.Events;
using Prism.Mvvm;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Модель главного окна: текущая страница и завершение работы.
    /// </summary>
    public class ShellViewModel : BindableBase
    {
        private AppManager _appManager;
        private IEventAggregator _eventAggregator;
        private object _currentPage;

        public ShellViewModel(AppManager appManager, IEventAggregator eventAggregator)
        {
            _appManager = appManager;
            _eventAggregator = eventAggregator;
        }

        /// <summary> Модель показанной страницы. </summary>
        public object CurrentPage
        {
            get { return _currentPage; }
            set { SetProperty(ref _currentPage, value); }
        }

        /// <summary>
        /// Спрашивает модули, можно ли завершить работу, и, если нужно, пользователя.
        /// </summary>
        /// <returns>Можно ли закрыть окно.</returns>
        public bool CanClose()
        {
            // Subscribers add refusal reasons to this shared object when they handle the event,
            // and IsCanceled is read after Publish returns.
            var request = new ShutdownRequestEventData();
            _eventAggregator.GetEvent<ShutdownRequestEvent>().Publish(request);

            if (request.IsCanceled)
            {
                // All reasons are shown together, one per line, and closing is refused without
                // asking the user anything.
                InteractionService.Current.ShowErrorMessage(string.Join("\n", request.CancelReasons));
                return false;
            }

            // In this mode no confirmation is shown once the modules have agreed to close.
            if (_appManager.WindowClosingAction == AppManager.WindowClosingActionType.CloseAllWithoutQuestions)
                return true;

            var question = new ConfirmationInteraction { Message = AppStrings.GetString("ShutdownQuestion") };
            InteractionService.Current.ShowInteractionModel(question, null, true);
            // Returns whatever Confirmed holds after ShowInteractionModel returns.
            return question.Confirmed;
        }
    }
}

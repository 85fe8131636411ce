using System;

namespace Pelronix.Wpf.Interactions
{
  /// <summary>
  /// Показ диалогов взаимодействия с пользователем
  /// </summary>
  public interface IInteractionService
  {
    /// <summary>
    /// Регистрирует представление (FrameworkElement), которое показывается для взаимодействия
    /// </summary>
    IInteractionService Register<TInteraction, TView>() where TView : new();

    /// <summary>
    /// Показывает диалог с представлением взаимодействия; onClosed вызывается после закрытия диалога
    /// </summary>
    /// <param name="interaction">Взаимодействие, контекст данных представления</param>
    /// <param name="onClosed">Действие после закрытия</param>
    /// <param name="isModal">true - ждать закрытия диалога, false - вернуться сразу</param>
    void ShowInteractionModel( object interaction, Action onClosed, bool isModal = true );

    /// <summary>
    /// Показывает сообщение об ошибке
    /// </summary>
    /// <param name="message">Сообщение</param>
    /// <param name="owner">Окно-владелец (Window), null - активное окно приложения</param>
    /// <param name="isModal">true - ждать закрытия сообщения, false - вернуться сразу</param>
    void ShowErrorMessage( string message, object owner = null, bool isModal = true );
  }
}

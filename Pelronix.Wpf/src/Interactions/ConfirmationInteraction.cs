using System;

using Prism.Commands;
using Prism.Mvvm;

namespace Pelronix.Wpf.Interactions
{
  /// <summary>
  /// Взаимодействие с подтверждением: AcceptCommand (доступна, пока CanConfirm) ставит Confirmed
  /// и закрывает диалог, CancelCommand закрывает его без подтверждения
  /// </summary>
  public class ConfirmationInteraction : BindableBase
  {
    #region Поля

    private bool _confirmed;
    private string _message;

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public ConfirmationInteraction()
    {
      AcceptCommand = new DelegateCommand(accept, CanConfirm);
      CancelCommand = new DelegateCommand(cancel);
    }

    #endregion


    #region События

    /// <summary>
    /// Диалог должен быть закрыт
    /// </summary>
    public event EventHandler CloseRequested;

    #endregion


    #region Свойства

    /// <summary>
    /// Подтверждено ли взаимодействие
    /// </summary>
    public bool Confirmed
    {
      get => _confirmed;
      set => SetProperty(ref _confirmed, value);
    }

    /// <summary>
    /// Текст вопроса
    /// </summary>
    public string Message
    {
      get => _message;
      set => SetProperty(ref _message, value);
    }

    /// <summary>
    /// Подтверждение
    /// </summary>
    public DelegateCommand AcceptCommand { get; }

    /// <summary>
    /// Отмена
    /// </summary>
    public DelegateCommand CancelCommand { get; }

    #endregion


    #region Методы

    /// <summary>
    /// Можно ли подтвердить взаимодействие
    /// </summary>
    protected virtual bool CanConfirm()
    {
      return true;
    }

    private void accept()
    {
      Confirmed = true;
      CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    private void cancel()
    {
      Confirmed = false;
      CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}

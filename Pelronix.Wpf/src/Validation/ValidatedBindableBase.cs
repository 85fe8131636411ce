using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Prism.Mvvm;

namespace Pelronix.Wpf.Validation
{
  /// <summary>
  /// Модель представления с проверкой данных: правила задаются в ErrorsContainer
  /// и проверяются заново при каждом изменении свойства через SetProperty
  /// </summary>
  public abstract class ValidatedBindableBase : BindableBase, INotifyDataErrorInfo
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    protected ValidatedBindableBase()
    {
      ErrorsContainer = new ErrorsContainer(
        p => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(p)),
        p => RaisePropertyChanged(p));
    }

    #endregion


    #region События

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    #endregion


    #region Свойства

    /// <summary>
    /// Правила проверки и ошибки
    /// </summary>
    protected ErrorsContainer ErrorsContainer { get; }

    /// <summary>
    /// Есть ли ошибки
    /// </summary>
    public bool HasErrors => ErrorsContainer.HasErrors;

    /// <summary>
    /// Последняя ошибка проверки (первое нарушенное правило), null - если ошибок нет
    /// </summary>
    public string LastError => ErrorsContainer.LastError;

    #endregion


    #region Методы

    public IEnumerable GetErrors( string propertyName )
    {
      return ErrorsContainer.GetErrors(propertyName);
    }

    protected override bool SetProperty<T>( ref T storage, T value, [CallerMemberName] string propertyName = null )
    {
      if(!base.SetProperty(ref storage, value, propertyName))
        return false;

      ErrorsContainer.UpdateValidation();
      return true;
    }

    #endregion
  }
}

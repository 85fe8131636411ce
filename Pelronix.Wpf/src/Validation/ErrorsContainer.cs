using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelronix.Wpf.Validation
{
  /// <summary>
  /// Правила проверки свойств модели и найденные по ним ошибки
  /// </summary>
  public class ErrorsContainer
  {
    #region Поля

    private readonly List<ValidationRule> _rules = new List<ValidationRule>();
    private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
    private readonly Action<string> _errorsChanged;
    private readonly Action<string> _propertyChanged;

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="errorsChanged">Вызывается для свойства, чей список ошибок изменился</param>
    /// <param name="propertyChanged">Вызывается при изменении HasErrors и LastError</param>
    public ErrorsContainer( Action<string> errorsChanged, Action<string> propertyChanged )
    {
      _errorsChanged = errorsChanged;
      _propertyChanged = propertyChanged;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Есть ли ошибки
    /// </summary>
    public bool HasErrors => _errors.Count > 0;

    /// <summary>
    /// Сообщение первого в порядке добавления нарушенного правила, null - если ошибок нет
    /// </summary>
    public string LastError { get; private set; }

    #endregion


    #region Методы

    /// <summary>
    /// Добавляет правило: если isValid возвращает false, у свойства ошибка message
    /// </summary>
    public void AddValidationRule( string propertyName, Func<bool> isValid, string message )
    {
      _rules.Add(new ValidationRule(propertyName, isValid, message));
    }

    /// <summary>
    /// Проверяет все правила
    /// </summary>
    public void UpdateValidation()
    {
      var hadErrors = HasErrors;
      var lastError = LastError;

      var failed = _rules.Where(r => !r.IsValid()).ToList();
      var errors = failed
        .GroupBy(r => r.PropertyName)
        .ToDictionary(g => g.Key, g => g.Select(r => r.Message).ToList());

      var changed = errors.Keys.Union(_errors.Keys)
        .Where(p => !getErrors(errors, p).SequenceEqual(getErrors(_errors, p)))
        .ToList();

      _errors = errors;
      LastError = failed.FirstOrDefault()?.Message;

      foreach(var propertyName in changed)
        _errorsChanged(propertyName);

      if(hadErrors != HasErrors)
        _propertyChanged(nameof(HasErrors));
      if(lastError != LastError)
        _propertyChanged(nameof(LastError));
    }

    /// <summary>
    /// Ошибки свойства; для пустого имени - все ошибки
    /// </summary>
    public IEnumerable<string> GetErrors( string propertyName )
    {
      if(string.IsNullOrEmpty(propertyName))
        return _errors.Values.SelectMany(e => e).ToList();

      return getErrors(_errors, propertyName);
    }

    private static IEnumerable<string> getErrors( Dictionary<string, List<string>> errors, string propertyName )
    {
      return errors.TryGetValue(propertyName, out var list) ? list : Enumerable.Empty<string>();
    }

    #endregion


    #region Служебные классы

    private class ValidationRule
    {
      public ValidationRule( string propertyName, Func<bool> isValid, string message )
      {
        PropertyName = propertyName;
        IsValid = isValid;
        Message = message;
      }

      public string PropertyName { get; }
      public Func<bool> IsValid { get; }
      public string Message { get; }
    }

    #endregion
  }
}

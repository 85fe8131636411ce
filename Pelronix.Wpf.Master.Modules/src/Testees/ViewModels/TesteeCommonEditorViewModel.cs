/*
 * Edits the personal data of a testee: last name, first name, patronymic, birth date and gender.
 * SetData fills the fields from a testee by splitting its full name into words, and UpdateEntitie
 * writes them back, joining the names with single spaces. The constructor registers validation
 * rules against the properties they check, and the interface's LastError is forwarded to the base
 * class.
 */
using System;
using System.Linq;

using Prism.Commands;
using Prism.Mvvm;
using Pelronix.Wpf.Validation;
using Pelronix.Data.Entities;


namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !ViewModel<br/>
    ///     
    ///     Модель данных представления для редактора основных данных об испытуемом<br/>
    ///     Редактируются ФИО, дата рождения и пол
    /// </summary>
    public class TesteeCommonEditorViewModel : ValidatedBindableBase, ITesteeEditor
    {
        #region Константы

        /// <summary>
        /// The length rules use a strict less-than, so the longest accepted value is 99 characters.
        /// </summary>
        private const int MaxStringLength = 100;

        #endregion Константы

        #region Закрытые поля

        private string _firstName;
        private string _lastName;
        private string _patronymic;

        #endregion Закрытые поля

        #region Закрытые поля

        /// <summary>
        /// Both bounds are fixed when the view model is created; 5475 days is 15 times 365, so leap
        /// days are not counted and the bounds drift a few days from exact calendar years.
        /// </summary>
        private DateTime _maxBirthDate = DateTime.Now.Subtract(TimeSpan.FromDays(5475));            // 15 лет назад
        private DateTime _minBirthDate = DateTime.Now.Subtract(TimeSpan.FromDays(5475 * 5));        // 75 лет назад
        /// <summary>
        /// Today lies above the upper bound, so the BirthDate rule fails until a date is set.
        /// </summary>
        private DateTime _birthDate = DateTime.Now;
        private GenderType _gender = GenderType.NotSet;

        #endregion Закрытые поля

        #region Конструктор

        public TesteeCommonEditorViewModel()
        {
            setupValidationRules();
        }

        #endregion Конструктор

        #region Свойства, привязанные к представлению

        public string Title
        {
            get { return "Личные данные"; }
        }

        /// <summary>
        ///     Имя испытуемого
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        /// <summary>
        ///     Фамилия испытуемого
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        /// <summary>
        ///     Отчество испытуемого
        /// </summary>
        public string Patronymic
        {
            get { return _patronymic; }
            set { SetProperty(ref _patronymic, value); }
        }

        /// <summary>
        ///     Дата рождения испытуемого
        /// </summary>
        public DateTime BirthDate
        {
            get { return _birthDate; }
            set { SetProperty(ref _birthDate, value); }
        }
        /// <summary>
        ///     Пол испытуемого
        /// </summary>
        public GenderType Gender
        {
            get { return _gender; }
            set { SetProperty(ref _gender, value); }
        }

        #endregion Свойства, привязанные к представлению

        #region Открытие методы

        /// <summary>
        ///     Устанавливает значения отображаемых полей в соответствии с испытуемым
        /// </summary>
        /// <param name="testee">Данные об испытуемом, на основе которых устанавливаются поля</param>
        public void SetData(Testee testee)
        {
            if (testee == null)
            {
                LastName = Patronymic = FirstName = string.Empty;
                // The date is set to the upper bound itself, which the strict comparison in the
                // BirthDate rule still rejects, so an empty form starts with errors.
                BirthDate = _maxBirthDate;
                Gender = GenderType.NotSet;
            }
            else
            {
                // Splits on single spaces and drops empty pieces, so extra spaces are ignored;
                // with "A B C D" the fields become A, B and "C D". FullName must contain at least
                // one word, or indexing the first part throws.
                string[] fullNameParts = testee.FullName.Split(' ').Where(p => !string.IsNullOrWhiteSpace(p)).ToArray();

                LastName = fullNameParts[0];
                FirstName = fullNameParts.Length > 1 ? fullNameParts[1] : string.Empty;
                Patronymic = string.Join(" ", fullNameParts.Skip(2));

                BirthDate = testee.BirthDate;
                Gender = testee.Gender;
            }
        }

        /// <summary>
        ///     Обновить испытуемого данными из открытых полей
        /// </summary>
        /// <param name="testee">Обновляемый испытуемый</param>
        public void UpdateEntitie(Testee testee)
        {
            // LastName and FirstName must not be null here; a null or empty Patronymic leaves a
            // trailing space that TrimEnd removes, so "A", "B" and null give "A B".
            testee.FullName = (LastName.Trim() + " " + FirstName.Trim() + " " + Patronymic?.Trim()).TrimEnd();
            testee.BirthDate = BirthDate;
            testee.Gender = Gender;
        }

        #endregion Открытые методы

        #region Закрытые методы

        /// <summary>
        /// Each name has a required rule and a length rule; the length rules pass on empty values,
        /// so only the missing-value message applies, and Patronymic has no required rule.
        /// </summary>
        private void setupValidationRules()
        {
            ErrorsContainer.AddValidationRule
            (
                nameof(LastName),
                () => !string.IsNullOrEmpty(LastName),
                ErrorsMessages.LastNameNotSet
            );

            ErrorsContainer.AddValidationRule
            (
                nameof(LastName),
                () => !string.IsNullOrEmpty(LastName) ? LastName.Length < MaxStringLength : true,
                ErrorsMessages.LastNameTooLong
            );

            ErrorsContainer.AddValidationRule
            (
                nameof(FirstName),
                () => !string.IsNullOrEmpty(FirstName),
                ErrorsMessages.FirstNameNotSet
            );

            ErrorsContainer.AddValidationRule
            (
                nameof(FirstName),
                () => !string.IsNullOrEmpty(FirstName) ? FirstName.Length < MaxStringLength : true,
                ErrorsMessages.FirstNameTooLong
            );

            ErrorsContainer.AddValidationRule
            (
                nameof(Patronymic),
                () => !string.IsNullOrEmpty(Patronymic) ? Patronymic.Length < MaxStringLength : true,
                ErrorsMessages.PatronymicTooLong
            );

            // Both bounds are exclusive, and the check reads the backing fields directly.
            ErrorsContainer.AddValidationRule
            (
                nameof(BirthDate),
                () => _birthDate > _minBirthDate && _birthDate < _maxBirthDate,
                ErrorsMessages.BirthDate
            );

            ErrorsContainer.UpdateValidation();
        }

        #endregion Закрытые методы

        #region Реализация интерфейса ITesteeEditor

        /// <summary>
        /// Explicit implementation that returns the base class's LastError.
        /// </summary>
        string ITesteeEditor.LastError { get => base.LastError; }

        #endregion Реализация интерфейса ITesteeEditor

        #region Служебные классы

        private static class ErrorsMessages
        {
            public static readonly string FirstNameNotSet = "Не задано имя испытуемого";
            public static readonly string LastNameNotSet = "Не задана фамилия испытуемого";
            public static readonly string BirthDate = "Неправильная дата рождения";

            public static readonly string FirstNameTooLong = "Имя слишком длинное";
            public static readonly string LastNameTooLong = "Фамилия слишком длинная";
            public static readonly string PatronymicTooLong = "Отчество слишком длинное";
        }

        #endregion Служебные классы
    }
}

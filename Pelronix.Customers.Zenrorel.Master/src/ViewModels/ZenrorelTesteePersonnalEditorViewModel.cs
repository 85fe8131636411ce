/*
 * Edits the personnel fields of a ZenrorelTestee through bindable properties. SetData copies an
 * entity into the properties. The user then edits them while ErrorsContainer checks the three
 * rules added in the constructor. UpdateEntitie writes the values back into a ZenrorelTestee. The
 * two dictionaries supply the display names for the marital-status and education choices,
 * including a NotSet entry for unset values.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Wpf.Master.Modules.Testees;
using Pelronix.Wpf.Validation;

namespace Pelronix.Customers.Zenrorel.Master.ViewModels
{
    /// <summary>
    /// Редактор анкетных данных работника: табельный номер, стаж, дата трудоустройства,
    /// семейное положение и образование.
    /// </summary>
    public class ZenrorelTesteePersonnalEditorViewModel : ValidatedBindableBase, ITesteeEditor
    {
        private string _personnalNumber;
        private DateTime? _startExperienceDate;
        private DateTime? _employmentDate;
        private MaritalStatus _martialStatus;
        private EducationGrade _educationGrade;

        public ZenrorelTesteePersonnalEditorViewModel()
        {
            // The number must contain at least one non-space character. For the dates, a null
            // value passes, because null > today is false. A value carrying a time later today
            // counts as after today and fails.
            ErrorsContainer.AddValidationRule(nameof(PersonnalNumber), () => !string.IsNullOrWhiteSpace(PersonnalNumber), ErrorStrings.PersonnalNumber);
            ErrorsContainer.AddValidationRule(nameof(StartExperienceDate), () => !(StartExperienceDate > DateTime.Today), ErrorStrings.StartExperienceDate);
            ErrorsContainer.AddValidationRule(nameof(EmploymentDate), () => !(EmploymentDate > DateTime.Today), ErrorStrings.EmploymentDate);
            // Runs the rules once after all are registered, while the number is still null.
            ErrorsContainer.UpdateValidation();
        }

        public string Title => "Анкетные данные";

        /// <summary> Семейное положение с названиями. </summary>
        public IDictionary<MaritalStatus, string> MaritalStatuses { get; } = new Dictionary<MaritalStatus, string>
        {
            { MaritalStatus.NotSet, "Не задано" },
            { MaritalStatus.Single, "Холост (не замужем)" },
            { MaritalStatus.Married, "Женат (замужем)" }
        };

        /// <summary> Образование с названиями. </summary>
        public IDictionary<EducationGrade, string> EducationGrades { get; } = new Dictionary<EducationGrade, string>
        {
            { EducationGrade.NotSet, "Не задано" },
            { EducationGrade.MiddleProf, "Среднее профессиональное" },
            { EducationGrade.MiddleTech, "Среднее техническое" },
            { EducationGrade.MiddleCommon, "Среднее общее" },
            { EducationGrade.IncompleteHigh, "Неполное высшее" },
            { EducationGrade.High, "Высшее" }
        };

        /// <summary> Табельный номер. </summary>
        public string PersonnalNumber
        {
            get { return _personnalNumber; }
            set { SetProperty(ref _personnalNumber, value); }
        }

        /// <summary> Стаж работы на железной дороге с. </summary>
        public DateTime? StartExperienceDate
        {
            get { return _startExperienceDate; }
            set { SetProperty(ref _startExperienceDate, value); }
        }

        /// <summary> Дата трудоустройства. </summary>
        public DateTime? EmploymentDate
        {
            get { return _employmentDate; }
            set { SetProperty(ref _employmentDate, value); }
        }

        /// <summary> Семейное положение. </summary>
        public MaritalStatus MartialStatus
        {
            get { return _martialStatus; }
            set { SetProperty(ref _martialStatus, value); }
        }

        /// <summary> Образование. </summary>
        public EducationGrade EducationGrade
        {
            get { return _educationGrade; }
            set { SetProperty(ref _educationGrade, value); }
        }

        public void SetData(Testee testee)
        {
            // A null or non-Zenrorel testee loads the defaults of a new ZenrorelTestee, so the
            // editor starts from an empty form.
            var zenrorelTestee = testee as ZenrorelTestee ?? new ZenrorelTestee();

            // A null number becomes an empty string, so the Trim in UpdateEntitie has a value to
            // work on after loading.
            PersonnalNumber = zenrorelTestee.PersonnalNumber ?? string.Empty;
            StartExperienceDate = zenrorelTestee.StartExperienceDate;
            EmploymentDate = zenrorelTestee.EmploymentDate;
            MartialStatus = zenrorelTestee.MartialStatus;
            EducationGrade = zenrorelTestee.EducationGrade;
        }

        public void UpdateEntitie(Testee testee)
        {
            // The cast throws InvalidCastException for any other Testee type, so callers must pass
            // a ZenrorelTestee.
            var zenrorelTestee = (ZenrorelTestee)testee;

            // Surrounding spaces are dropped before saving, so "  123 " is stored as "123".
            zenrorelTestee.PersonnalNumber = PersonnalNumber.Trim();
            zenrorelTestee.StartExperienceDate = StartExperienceDate;
            zenrorelTestee.EmploymentDate = EmploymentDate;
            zenrorelTestee.MartialStatus = MartialStatus;
            zenrorelTestee.EducationGrade = EducationGrade;
        }

        private static class ErrorStrings
        {
            /// <summary>
            /// These are the error texts shown when a rule fails; the constructor pairs each one
            /// with its property.
            /// </summary>
            public static readonly string PersonnalNumber = "Не задан табельный номер";
            public static readonly string StartExperienceDate = "Начало стажа не может быть позже сегодняшнего дня";
            public static readonly string EmploymentDate = "Дата трудоустройства не может быть позже сегодняшнего дня";
        }
    }
}

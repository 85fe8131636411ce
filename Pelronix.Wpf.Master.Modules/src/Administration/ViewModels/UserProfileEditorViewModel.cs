/*
 * Fields of a user profile in the profile dialog: full name, role and password, checked as they are
 * typed. SourceData takes the user to edit (null for a new one) and gives back that user, or a new
 * one, carrying the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Wpf.Validation;

namespace Pelronix.Wpf.Master.Modules.Administration.ViewModels
{
    public class UserProfileEditorViewModel : ValidatedBindableBase
    {
        private User _sourceData;
        private string _fullName;
        private string _role;
        private string _password;

        public UserProfileEditorViewModel()
        {
            ErrorsContainer.AddValidationRule(nameof(FullName), () => !string.IsNullOrWhiteSpace(FullName), ErrorMessages.FullNameNotSet);
            ErrorsContainer.AddValidationRule(nameof(FullName), () => FullName == null || FullName.Length <= 256, ErrorMessages.FullNameTooLong);
            ErrorsContainer.AddValidationRule(nameof(Role), () => UserRoles.AllRoles.Contains(Role), ErrorMessages.RoleNotSet);
            ErrorsContainer.AddValidationRule(nameof(Password), () => !string.IsNullOrEmpty(Password), ErrorMessages.PasswordNotSet);

            SourceData = null;
        }

        /// <summary>
        /// Роли пользователей с их названиями.
        /// </summary>
        public IDictionary<string, string> Roles { get; } = new Dictionary<string, string>
        {
            { UserRoles.Admin, "Администратор" },
            { UserRoles.Psycho, "Психолог" }
        };

        public string FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }

        public string Role
        {
            get { return _role; }
            set { SetProperty(ref _role, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        /// <summary>
        /// Редактируемый пользователь: при чтении получает данные полей, новый создается, если его не было.
        /// </summary>
        public User SourceData
        {
            get
            {
                if (_sourceData == null)
                    _sourceData = new User { RegistrationDate = DateTime.Now };

                _sourceData.FullName = FullName.Trim();
                _sourceData.Role = Role;
                _sourceData.Password = Password;
                return _sourceData;
            }
            set
            {
                _sourceData = value;
                FullName = value?.FullName ?? string.Empty;
                Role = value?.Role ?? UserRoles.Psycho;
                Password = value?.Password ?? string.Empty;
                ErrorsContainer.UpdateValidation();
            }
        }

        private static class ErrorMessages
        {
            public static readonly string FullNameNotSet = "Не задано имя пользователя";
            public static readonly string FullNameTooLong = "Имя пользователя слишком длинное";
            public static readonly string RoleNotSet = "Не задана роль пользователя";
            public static readonly string PasswordNotSet = "Не задан пароль";
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Pelronix.Wpf.Validation;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    /// Модель представления редактора данных железнодорожного транспорта тестируемого
    /// </summary>
    public class TesteeRailroadEditorViewModel : ValidatedBindableBase
                                                  , ITesteeEditor
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TesteeRailroadEditorViewModel()
        {
            setupValidationRules();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="professionTypes">Типы профессийID->ProfType</param>
        /// <param name="trafficTypes">Типы движения ID->TrafficType</param>
        public TesteeRailroadEditorViewModel(Dictionary<int, string> professionTypes,
                                             Dictionary<int, string> trafficTypes)
        {
            SetConfiguration(professionTypes, trafficTypes);
            setupValidationRules();
        }

        /// <summary>
        /// Заголовок редактора
        /// </summary>
        public string Title => "Профессиональные данные";

        /// <summary>
        /// Типы профессий
        /// </summary>
        IEnumerable<KeyValuePairViewModel> _professionTypes;
        public IEnumerable<KeyValuePairViewModel> ProfessionTypes
        { 
            get => _professionTypes;
            private set => SetProperty(ref _professionTypes, value, nameof(ProfessionTypes));
        }
        
        /// <summary>
        /// Выбранная профессия
        /// </summary>
        KeyValuePairViewModel _selectedProfession = null;
        public KeyValuePairViewModel SelectedProfession
        {
            get => _selectedProfession;
            set => SetProperty(ref _selectedProfession, value, nameof(SelectedProfession));
        }

        /// <summary>
        /// Типы движения
        /// </summary>
        IEnumerable<KeyValuePairViewModel> _trafficTypes;
        public IEnumerable<KeyValuePairViewModel> TrafficTypes
        { 
            get => _trafficTypes;
            private set => SetProperty(ref _trafficTypes, value, nameof(TrafficTypes));
        }

        /// <summary>
        /// Выбранный тип движения
        /// </summary>
        KeyValuePairViewModel _selectedTraffic = null;
        public KeyValuePairViewModel SelectedTraffic
        {
            get => _selectedTraffic;
            set => SetProperty(ref _selectedTraffic, value, nameof(SelectedTraffic));
        }

        /// <summary>
        /// Колонна
        /// </summary>
        string _column;
        public string Column
        {
            get => _column;
            set => SetProperty(ref _column, value, nameof(Column));
        }

        /// <summary>
        /// ТЧ
        /// </summary>
        string _tc;
        public string TC
        {
            get => _tc;
            set => SetProperty(ref _tc, value, nameof(TC));
        }

        /// <summary>
        /// Устанавливает данные для отображения в элементах управления
        /// </summary>
        /// <param name="professionTypes">Типы профессий</param>
        /// <param name="trafficTypes">Типы движения</param>
        public void SetConfiguration(Dictionary<int, string> professionTypes, Dictionary<int, string> trafficTypes)
        {
            ProfessionTypes = professionTypes.Select(p => new KeyValuePairViewModel(p.Key, p.Value))
                                             .ToArray();
            SelectedProfession = ProfessionTypes.FirstOrDefault();

            TrafficTypes = trafficTypes.Select(t => new KeyValuePairViewModel(t.Key, t.Value))
                                       .ToArray();
            SelectedTraffic = TrafficTypes.FirstOrDefault();
        }
        
        /// <summary>
        /// Устанавливает данные для просмотра и редактирования
        /// </summary>
        /// <param name="testee">Данные тестируемого</param>
        public virtual void SetData(Testee testee)
        {
            if (testee is null)
            {
                SelectedProfession = ProfessionTypes.FirstOrDefault();
                SelectedTraffic = TrafficTypes.FirstOrDefault();
                Column = string.Empty;
                TC = string.Empty;
                return;
            }

            TesteeRailroad rlrdTestee = testee as TesteeRailroad;

            SelectedProfession = ProfessionTypes.FirstOrDefault(p => p.Key == rlrdTestee.ProfessionId);
            SelectedTraffic = TrafficTypes.FirstOrDefault(t => t.Key == rlrdTestee.TrafficId);

            Column = rlrdTestee.Column;
            TC = rlrdTestee.TC;
        }

        /// <summary>
        /// Обновляет данные тестируемого
        /// </summary>
        /// <param name="testee">Данные тестируемого</param>
        public virtual void UpdateEntitie(Testee testee)
        {
            // Не выбранные (нет в списках) профессия и тип движения остаются прежними
            (testee as TesteeRailroad).ProfessionId = SelectedProfession?.Key ?? (testee as TesteeRailroad).ProfessionId;
            (testee as TesteeRailroad).TrafficId = SelectedTraffic?.Key ?? (testee as TesteeRailroad).TrafficId;
            (testee as TesteeRailroad).Column = Column;
            (testee as TesteeRailroad).TC = TC;
        }

        /// <summary>
        /// Последняя ошибка валидации данных
        /// </summary>
        string ITesteeEditor.LastError => LastError;

        /// <summary>
        /// Проверяет корректность сочетания профессии и типа движения
        /// </summary>
        /// <returns>True - если данные валидны</returns>
        protected virtual bool IsProfessionTrafficPairValid()
        {
            return true;
        }

        /// <summary>
        /// Пара "Ключ"-"Значение"
        /// </summary>
        public class KeyValuePairViewModel
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="key">Ключ</param>
            /// <param name="title">Значение</param>
            public KeyValuePairViewModel(int key, string title)
            {
                Key = key;
                Title = title;
            }

            /// <summary>
            /// Ключ
            /// </summary>
            public int Key { get; }

            /// <summary>
            /// Значение
            /// </summary>
            public string Title { get; }
        }

        /// <summary>
        /// Настройка правил валидации
        /// </summary>
        void setupValidationRules()
        {
            ErrorsContainer.AddValidationRule(nameof(SelectedProfession), () => IsProfessionTrafficPairValid(), ErrorStrings.ProfessionTraffic);
            ErrorsContainer.AddValidationRule(nameof(SelectedTraffic), () => IsProfessionTrafficPairValid(), ErrorStrings.ProfessionTraffic);
            ErrorsContainer.AddValidationRule(nameof(Column), () => !string.IsNullOrEmpty(Column), ErrorStrings.Column);
            ErrorsContainer.AddValidationRule(nameof(TC), () => !string.IsNullOrEmpty(TC), ErrorStrings.TC);
            ErrorsContainer.UpdateValidation();
        }

        /// <summary>
        /// Строки с ошибками
        /// </summary>
        private static class ErrorStrings
        {
            public static readonly string ProfessionTraffic = "Некорректное сочетания профессии и типа движения";
            public static readonly string Column = "Не задана колонна";
            public static readonly string TC = "Не задана ТЧ";
        }
    }
}

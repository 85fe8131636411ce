/*
 * Selects a report generator by test type and builds the FlowDocument with it. The built-in
 * generators are created on first use through a Lazy list. Lookups take the first generator whose
 * TestType matches, and a test without one falls back to a shared GenericReportGenerator.
 * SetReportGenerator edits that same list, so a generator added there is used by later CanGenerate
 * and CreateReport calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Data;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological;

namespace Pelronix.Tests.Reports.Wpf
{
    internal class TestReportsFactory : ITestReportsFactory
    {
        #region Constructors
        public TestReportsFactory()
        {
            // Lazy defers building every built-in generator until the first public call. Lazy's
            // default mode runs the factory once even under concurrent first access.
            _reportGenerators = new Lazy<List<ITestReportGenerator>>(() => createGeneratorsList());
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Counts only generators in the list. A test with no entry still gets a report from the
        /// generic fallback in CreateReport, yet this returns false.
        /// </summary>
        public bool CanGenerate(TestType test)
        {
            return _reportGenerators.Value.Any(g => g.TestType == test);
        }
        public FlowDocument CreateReport(ReportInfo reportInfo, TestResults results)
        {
            ITestReportGenerator generator = _reportGenerators.Value.FirstOrDefault(g => g.TestType == results.Test);
            if (generator == null)
                generator = _genericReportGenerator;
            return generator.CreateReport(reportInfo, results);
        }

        public void SetReportGenerator(ITestReportGenerator generator)
        {
            // Removes the first generator with the same TestType, then appends the new one, so it
            // takes that entry's place. A null generator throws NullReferenceException when the
            // lambda reads its TestType.
            ITestReportGenerator defaultGenerator = _reportGenerators.Value.FirstOrDefault(g => g.TestType == generator.TestType);
            if (defaultGenerator != null)
                _reportGenerators.Value.Remove(defaultGenerator);
            _reportGenerators.Value.Add(generator);
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Order matters: CreateReport and SetReportGenerator take the first match, so an earlier
        /// entry wins if two report the same TestType.
        /// </summary>
        private List<ITestReportGenerator> createGeneratorsList()
        {
            return new List<ITestReportGenerator>()
            {
                new Дигностика_уровня_агрессии_Басс_Дарки(),
                new Исследование_волевой_саморегуляции(),
                new Индекс_жизненного_стиля(),
                new СМОЛ(),
                new Склонность_к_зависимому_поведению(),
                new Антиципационная_состоятельность(),                  
                new МДУ_Элерс(),
                new Склонность_к_риску_Шуберт(),
                new Аналогии(),
                new Личностный_профиль(),
                new КОПС(),
                new ДОРС(),
                new Оценка_нервно_психической_устойчивости_НПУ(),
                new Тест_Томаса(),
                new Айзенк(),
                new Тейлор(),
                new Спилбергер(),
                new Лири(),
                new Голланд(),
                new Шмишек(),
                new MMPI(),
                new QSort(),
                new САН(),
                new Рокич(),
                new Потребность_в_достижении(),
                new Стиль_руководства(),
                new Кеттелл(),
                new Избегание_неудач_Элерс(),
                new Люшер(),
                new УСК(),
                new Зунг(),
                new Адаптивность(),
                new Структура_темперамента_Смирнов(),
                new Аддикция_и_аддиктивное_поведение(),

                // ФСИ
                new Оценка_устойчивости_внимания_УВ(),
                new Оценка_глазомера_ОГ(),
                new Концентрация_внимания_КВ(),
                new Переключение_внимания_ПВПУ(),
                new ГЭД1(),
                new ГЭД1М(),
                new ГЭД2(),
                new ГЭД2М(),
                new Теппинг310(),
                new ТеппингТест(),

            };
        }
        #endregion

        #region Poperties
        #endregion

        #region Implementation
        #endregion
        #region Dependency properties
        #endregion

        #region Fields
        private Lazy<List<ITestReportGenerator>> _reportGenerators;
        /// <summary>
        /// Built eagerly with its parameterless constructor and shared by every test type that has
        /// no dedicated generator.
        /// </summary>
        private ITestReportGenerator _genericReportGenerator =
            new ReportGenerators.GenericReportGenerator();
        #endregion
    }
}

/*
 * Builds a summary of one test group's validation. It counts failed tests while excluding PV-PU,
 * judges the PV and PU halves of PV-PU separately, and computes and judges KN. Each extra failure
 * raises the count and is appended to the comma-separated failure string. The constructor runs
 * these steps in a fixed order, and it leaves NextExaminationDate, ProfessionalGroup and
 * Conclusion unset for internal code to fill.
 */
using System;
using System.Linq;
using Pelronix.Tests;
using Pelronix.Tests.Zenrorel;

namespace Pelronix.Data.Validation.Zenrorel
{
    public class ZenrorelValidationResults
    {
        /// <summary>
        /// results must be non-null, since its fields are read right away.
        /// </summary>
        public ZenrorelValidationResults(TestGroupValidationResults results)
        {
            GroupValidation = results;
            GroupKey = results.GroupKey;
            ExaminationDate = results.ExaminationDate;
            updateValidationResults(results);
        }

        /// <summary> Результаты чтестирования. </summary>
        public TestGroupValidationResults GroupValidation { get; }
        /// <summary> Ключ группы тестов. </summary>
        public string GroupKey { get; }
        /// <summary> Дата проведения тестирования. </summary>
        public DateTime ExaminationDate { get; internal set; }
        /// <summary> Следующая дата обследования. </summary>
        public DateTime? NextExaminationDate { get; internal set; }
        /// <summary> Профгруппа. </summary>
        public int? ProfessionalGroup { get; internal set; }
        /// <summary> Заключение комиссии. </summary>
        public string Conclusion { get; internal set; }

        /// <summary> Признак содержания в результатах теста ПВ-ПУ. </summary>
        public bool ContainsPvPu { get; private set; }
        /// <summary> Признак попадания ПУ в норму. </summary>
        public bool? IsPuNorma { get; private set; }
        /// <summary> Признак попадания ПВ в норму. </summary>
        public bool? IsPvNorma { get; private set; }

        /// <summary> Значение КН определенное по результатам психофизиологического тестирования. </summary>
        public double? IolValue { get; private set; }
        /// <summary> Признак попадания КН в норму. </summary>
        public bool? IsIolNorma { get; private set; }

        /// <summary> Число проваленных тестов. </summary>
        public int FailedTestsCount { get; private set; }
        /// <summary> Список наименований тестов через ',' которые были провалены. </summary>
        public string FailedTestsString { get; private set; }

        /// <summary>
        /// The failed count must run first because it assigns FailedTestsString and
        /// FailedTestsCount outright; running it later would erase the PV, PU and KN entries.
        /// </summary>
        private void updateValidationResults(TestGroupValidationResults validation)
        {
            updateFailedCount(validation);
            updatePvPu(validation);
            updateIol(validation);
        }
        private void updateFailedCount(TestGroupValidationResults validation)
        {
            // The PV-PU test is left out of the count so that it can be replaced by the separate
            // PV and PU verdicts added in updatePvPu.
            var testType = (TestType)ZenrorelPvkReserves.PvPu;
            FailedTestsString = validation.GetFailedTestsString(testType);
            FailedTestsCount = validation.FailedTests.Where(t => t.Test != testType).Count();
        }
        private void updateIol(TestGroupValidationResults validation)
        {
            // Without KN input, IolValue and IsIolNorma both stay null.
            if (!IOL.ContainsIOL(validation.GroupResults))
                return;

            IolValue = IOL.Calculate(validation.GroupResults);
            // A null or NaN value leaves IsIolNorma null and adds no failure.
            if (!IolValue.HasValue || double.IsNaN(IolValue.Value))
                return;

            IsIolNorma = IOL.IsNorma(IolValue.Value);
            // For example, with a count of 2 and the string "A, B", a KN outside the norm gives a
            // count of 3 and "A, B, КН".
            if (!IsIolNorma.Value)
            {
                FailedTestsCount++;
                appendToFailedTestString("КН");
            }
        }
        private void updatePvPu(TestGroupValidationResults validation)
        {
            var testType = (TestType)ZenrorelPvkReserves.PvPu;
            var pvPuResult = validation.GroupResults.TestResults.FirstOrDefault(t => t.Test == testType);
            // PV-PU counts as present only when its result exists and has at least one value;
            // otherwise both flags stay null and nothing is added.
            ContainsPvPu = pvPuResult != null && pvPuResult.Values != null && pvPuResult.Values.Count != 0;
            if (!ContainsPvPu)
                return;

            updatePvPuFlags(validation);
            // Calling .Value is sound here because updatePvPuFlags assigns both flags on every
            // path. For example, a PV failure with a passing PU adds 1 and "ПВ".
            if (!IsPvNorma.Value)
            {
                FailedTestsCount++;
                appendToFailedTestString("ПВ");
            }
            if (!IsPuNorma.Value)
            {
                FailedTestsCount++;
                appendToFailedTestString("ПУ");
            }
        }
        private void appendToFailedTestString(string test)
        {
            // The separator is added only when text already exists, so a null string plus "ПВ"
            // gives just "ПВ".
            if (!string.IsNullOrEmpty(FailedTestsString))
                FailedTestsString += ", ";

            FailedTestsString += test;
        }
        private void updatePvPuFlags(TestGroupValidationResults validation)
        {
            var pvpu = (TestType)ZenrorelPvkReserves.PvPu;
            // A key passes when IsFailedResult does not report it for PV-PU, and the && chains
            // stop at the first failing key.
            System.Func<string, bool> check = (string rk) => !validation.IsFailedResult(pvpu, rk);
            // Group keys starting with "272" or "957" use a different split: PV checks five
            // indicators and PU checks four, one of which is the difference in errors between
            // tasks 4 and 3.
            if (validation.GroupKey.StartsWith("272") || validation.GroupKey.StartsWith("957"))
            {
                IsPvNorma =
                    check("Время выполнения 1-го задания") &&
                    check("Время выполнения 2-го задания") &&
                    check("Время выполнения 3-го задания") &&
                    check("Время переключения внимания") &&
                    check("Количество ошибок в 3 задании");

                IsPuNorma =
                    check("Время выполнения 4-го задания") &&
                    check("Помехоустойчивость") &&
                    check("Количество ошибок в 4 задании") &&
                    check("Разница числа ошибок в 4-ом и 3-ем заданиях");
            }
            else
            {
                // All other groups check seven PV indicators, including the error counts of tasks
                // 1 and 2, and three PU indicators.
                IsPvNorma =
                    check("Время выполнения 1-го задания") &&
                    check("Время выполнения 2-го задания") &&
                    check("Количество ошибок в 1 задании") &&
                    check("Количество ошибок вo 2 задании") &&
                    check("Время выполнения 3-го задания") &&
                    check("Количество ошибок в 3 задании") &&
                    check("Время переключения внимания");

                IsPuNorma =
                    check("Время выполнения 4-го задания") &&
                    check("Количество ошибок в 4 задании") &&
                    check("Помехоустойчивость");
            }
        }
    }
}

/*
 * Builds the periodic psychophysiological examination report as a WPF FlowDocument, driven by
 * validation results. The constructor loads the profession and traffic lookup dictionaries from
 * the testing tree metadata and creates a PvkValidator. Its per-group validator decides which
 * tests have rules and which of their values are listed. CreateReport stacks the header, the
 * testee table, per-test result tables with НОРМА or НИЖЕ НОРМЫ verdicts, a conclusion table, an
 * optional reliability coefficient line, the free-text conclusion and a footer. A null
 * ValidationResults is tolerated: the results area becomes a single notice and the blocks that
 * need validation are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Data;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Validation;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Tests;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Tests.Reports.Wpf.Generic;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using Pelronix.Wpf;

namespace Pelronix.Customers.Zenrorel.Reports.ReportGenerator
{
    public class ZenrorelPfoGenerator
    {
        /// <summary>
        /// Tests whose raw results table is still printed when the group validator has no rules for
        /// them.
        /// </summary>
        private static readonly TestType[] AlwaysVisibleTests = {
            TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ,
            TestType.VND
        };
        /// <summary>
        /// Supplies the group validator used in createResultsTables; it is built from the same
        /// factory as the lookups.
        /// </summary>
        private PvkValidator _validator;

        private Dictionary<int, string> _professions;

        private Dictionary<int, string> _traffic;

        public ZenrorelPfoGenerator(ITestingTreeFactory testingTreeFactory)
        {
            var metadata = testingTreeFactory.GetMetadata();
            _professions = metadata.GetProperty("ProfessionTypes") as Dictionary<int, string>;
            _traffic = metadata.GetProperty("TrafficTypes") as Dictionary<int, string>;
            _validator = new PvkValidator(testingTreeFactory);
        }

        public FlowDocument CreateReport(ZenrorelReportInfo reportInfo)
        {

            // The as cast yields null for other entity types, and createTesteeInfoTable
            // dereferences the result.
            var testee = reportInfo.Header.Testee.Entitie as ZenrorelTestee;
            var organization = AppStrings.GetString("Organization");
            var validation = reportInfo.ValidationResults;

            var document = ReportHelper.CreateBlankDocument();
            document.Blocks.Add(createHeader(organization, goal: reportInfo.Goal));
            document.Blocks.Add(createTesteeInfoTable(testee));


            // Receives validation so that tests can be marked; with null validation this adds only
            // a notice paragraph.
            document.Blocks.Add(createResultsTables(reportInfo.TestGroup, validation));


            // A group the validator cannot check has no validation results, and so no conclusion table.
            if (validation != null)
                document.Blocks.Add(createConclusionTable(validation));
            // The coefficient line needs both validation and a computed IolValue;
            // createIolConclusion reads IolValue.Value and IsIolNorma.Value with no further
            // checks.
            if (validation?.IolValue.HasValue == true)
            {
                document.Blocks.Add(createIolConclusion(validation));
            }
            document.Blocks.Add(createConclusionSection(reportInfo.Conclusion));

            document.Blocks.Add(Footer.Create(reportInfo.Header.UserName));
            return document;
        }

        /// <summary>
        /// Same layout as the generic header with a different default goal; CreateReport passes
        /// reportInfo.Goal, so that default is not used from there.
        /// </summary>
        private Block createHeader(string organization,
            string title = "Протокол результатов обследования на УПДК МК",
            string goal = "периодическое психофизиологическое обследование")
        {
            var titleBlock = new BlockUIContainer
            {
                Child = new Border
                {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Background = Brushes.LightGray,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1d),
                    Child = new TextBlock
                    {
                        Text = title,
                        FontSize = 16d,
                        FontWeight = FontWeights.Bold,
                        TextAlignment = TextAlignment.Center,
                        Margin = new Thickness(5d)
                    }
                }
            };

            var organizationBlock = new Paragraph
            {
                FontSize = 14,
                FontWeight = FontWeights.Medium,
                Margin = new Thickness(0d, 7d, 0d, 7d)
            };
            organizationBlock.Inlines.Add(new Run(organization));

            var goalParagraph = new Paragraph { FontSize = 14 };
            goalParagraph.Inlines.Add(new Run("Цель обследования: ") { FontWeight = FontWeights.Bold });
            goalParagraph.Inlines.Add(new Run(goal));

            return new Section() { Blocks = { organizationBlock, titleBlock, goalParagraph } };
        }

        /// <summary>
        /// Two-column label and value table with labels in medium weight and a 1:3 width ratio. It
        /// has no testing date row; the conclusion table carries ExaminationDate.
        /// </summary>
        private Block createTesteeInfoTable(ZenrorelTestee zenrorelTestee)
        {
            var tableGen = new TableGenerator(2);
            tableGen.Columns[0].FontSize = 14d;
            tableGen.Columns[0].FontWeight = FontWeights.Medium;
            tableGen.Columns[1].FontSize = 14d;
            tableGen.Columns[0].Width = new GridLength(1, GridUnitType.Star);
            tableGen.Columns[1].Width = new GridLength(3, GridUnitType.Star);


            var professionString = _professions[zenrorelTestee.ProfessionId];

            // For ProfessionId 5 or 6 the traffic dictionary is not consulted and the cell shows
            // "-"; for other ids, a TrafficId missing from the dictionary throws
            // KeyNotFoundException.
            var trafficString = (zenrorelTestee.ProfessionId != 5 && zenrorelTestee.ProfessionId != 6)
                ? _traffic[zenrorelTestee.TrafficId]
                : "-";

            tableGen.AddRow("Ф.И.О.", zenrorelTestee.FullName);
            tableGen.AddRow("Дата рождения", zenrorelTestee.BirthDate.ToString("dd.MM.yyyy"));
            tableGen.AddRow("Табельный номер", zenrorelTestee.PersonnalNumber);

            tableGen.AddRow("Стаж", getExperience(zenrorelTestee.StartExperienceDate));
            tableGen.AddRow("Должность", professionString);
            tableGen.AddRow("Вид движения", trafficString);

            return new Section() { Blocks = { tableGen.CreateTable() } };
        }

        /// <summary>
        /// Returns whole years of experience, with the Russian noun form chosen by the number; a
        /// missing start date gives an empty string.
        /// </summary>
        private string getExperience(DateTime? startDate)
        {
            if (!startDate.HasValue)
            {
                return string.Empty;
            }

            // Counts against DateTime.Now, not the examination date. The year difference drops by
            // one while this year's anniversary is still ahead: starting in month 9 nine calendar
            // years back and checking in month 3 gives 9, then 8.
            var dif = DateTime.Now.Year - startDate.Value.Year;
            if (DateTime.Now < startDate.Value.AddYears(dif)) dif--;

            var result = string.Empty;

            // Zero or a negative count, from a start under a year ago or in the future, prints a
            // fixed phrase instead of a number.
            if (dif <= 0)
            {
                result = "менее года";
            }
            else if (dif % 10 == 1 && dif % 100 != 11)
            {
                // Numbers ending in 1 but not 11, such as 1, 21 and 31, take "год".
                result = String.Format("{0} год", dif);
            }
            else if (dif % 10 >= 2 && dif % 10 <= 4 && (dif % 100 < 12 || dif % 100 > 14))
            {
                // Numbers ending in 2 to 4 but not 12 to 14, such as 2, 23 and 34, take "года";
                // the rest, such as 5, 11, 12 or 20, fall through to "лет".
                result = String.Format("{0} года", dif);
            }
            else
            {
                result = String.Format("{0} лет", dif);
            }
            return result;
        }

        /// <summary>
        /// Asks the group validator for each test's rules. A test without rules gets a "тест
        /// выполнен" heading, plus its full ResultsTable only if it is listed in
        /// AlwaysVisibleTests. A test with rules gets a bold verdict heading and a two-column table
        /// of just the values that have a rule. All blocks go into one Section.
        /// </summary>
        private Block createResultsTables(TestGroupResults testGroup, ZenrorelValidationResults validation)
        {
            if (validation == null)
            {
                return new Paragraph() { Inlines = { "Нет результатов валидации группы тестов" } };
            }
            // The group validator is fetched once, by the group's key, and reused for every test
            // in the group.
            var groupValidator = _validator.GetValidator(testGroup.GroupKey);
            var section = new Section();

            foreach (TestResults results in testGroup.TestResults)
            {
                var testInfo = Metadata.GetTestInfo(results.Test);
                var testValidation = groupValidator.GetTestValidationRules(results.Test);
                if (testValidation == null)
                {
                    var testInfoParagraph = new Paragraph
                    {
                        FontSize = 16d,
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0d, 5d, 0d, 5d)
                    };

                    testInfoParagraph.Inlines.Add(testInfo.TestShortName + " - тест выполнен");
                    section.Blocks.Add(testInfoParagraph);

                    if (AlwaysVisibleTests.Contains(results.Test))
                    {
                        var testTable = new ResultsTable();
                        testTable.Results = results;
                        section.Blocks.Add(testTable.CreateDocumentBlock());
                    }

                    continue;
                }
                var validatedTestParagraph = new Paragraph
                {
                    FontSize = 16d,
                    FontWeight = FontWeights.Bold
                };

                // The heading is added to the section before its text is known; the verdict or the
                // no-results message is appended to it below.
                section.Blocks.Add(validatedTestParagraph);

                // A validated test with null or empty values gets only the heading with a
                // no-results notice, and no table.
                if (results.Values == null || results.Values.Count == 0)
                {
                    validatedTestParagraph.Inlines.Add(new Run(testInfo.TestShortName + " - НЕТ РЕЗУЛЬТАТОВ ТЕСТИРОВАНИЯ"));
                    continue;
                }

                // The attention-switching test gets two verdicts, ПВ and ПУ, taken from separate
                // flags on the validation results, and its heading omits the test name; "?" marks
                // a flag with no value.
                if (results.Test == TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ)
                {
                    var pvNorma = "?";
                    if (validation.IsPvNorma.HasValue)
                    {
                        pvNorma = (validation.IsPvNorma.Value) ? Strings.Normal : Strings.Low;
                    }

                    var puNorma = "?";
                    if (validation.IsPuNorma.HasValue)
                    {
                        puNorma = (validation.IsPuNorma.Value) ? Strings.Normal : Strings.Low;
                    }

                    validatedTestParagraph.Inlines.Add(new Run("ПВ - " + pvNorma + ", ПУ - " + puNorma));
                }
                else
                {
                    // Any other validated test is НОРМА unless the group validation marks the test
                    // as failed.
                    var norma = (!validation.GroupValidation.IsFailedTest(results.Test)) ? Strings.Normal : Strings.Low;


                    validatedTestParagraph.Inlines.Add(new Run(testInfo.TestShortName + " - " + norma));
                }

                // Value names take five parts of the width and values one, with values in medium
                // weight at size 14.
                var tableGen = new TableGenerator(2);
                tableGen.Columns[0].TextAlignment = TextAlignment.Left;
                tableGen.Columns[0].Width = new GridLength(5, GridUnitType.Star);
                tableGen.Columns[1].Width = new GridLength(1, GridUnitType.Star);

                tableGen.Columns[1].FontSize = 14d;
                tableGen.Columns[1].FontWeight = FontWeights.Medium;

                foreach (TestResultValue resultValue in results.Values)
                {
                    // Only values that have a validation rule are listed; other keys in the
                    // results are left out of the table.
                    if (testValidation.ContainsRule(resultValue.Key))
                    {
                        var valueName = resultValue.Key;
                        // A failed value keeps its row but gets the "(-) " prefix, so a key X is
                        // shown as "(-) X".
                        if (validation.GroupValidation.IsFailedResult(results.Test, resultValue.Key))
                        {
                            valueName = "(-) " + valueName;
                        }

                        tableGen.AddRow(valueName, formatResultValue(resultValue));
                    }
                }

                section.Blocks.Add(tableGen.CreateTable());
            }

            return section;
        }

        /// <summary>
        /// Ints print as they are. Floats print with three decimals when their magnitude is at most
        /// 10 and one decimal otherwise, so 3.14159 gives 3.142 and 42.57 gives 42.6. Any other
        /// value type yields an empty string.
        /// </summary>
        private string formatResultValue(TestResultValue resultValue)
        {
            var str = String.Empty;

            if (resultValue.IsTypeOf<int>())
            {
                str = resultValue.Int.ToString();
            }
            else if (resultValue.IsTypeOf<float>())
            {
                var format = "f1";

                if (Math.Abs(resultValue.Float) <= 10)
                {
                    format = "f3";
                }
                str = resultValue.Float.ToString(format);
            }

            return str;
        }

        /// <summary>
        /// Relies on IsIolNorma having a value whenever IolValue has one; otherwise reading .Value
        /// throws InvalidOperationException. The coefficient prints with one decimal.
        /// </summary>
        private Block createIolConclusion(ZenrorelValidationResults validationResults)
        {
            var iolString = validationResults.IolValue.Value.ToString("f1");
            var result = (validationResults.IsIolNorma.Value)
                ? "Благоприятный прогноз профессиональной надежности (КН = " + iolString + ")"
                : "Неблагоприятный прогноз профессиональной надежности (КН = " + iolString + ")";

            return new Paragraph() { FontSize = 14d, FontWeight = FontWeights.Medium, Inlines = { result } };
        }

        /// <summary>
        /// A header row and one data row holding the professional group, the FailedTestsString
        /// text, the examination date and the next examination date. A missing group or next date
        /// leaves an empty cell, and the last column uses a smaller font.
        /// </summary>
        private Block createConclusionTable(ZenrorelValidationResults validationResults)
        {
            var failedTestsString = validationResults.FailedTestsString;

            var tableGen = new TableGenerator(4);
            tableGen.Columns[0].FontSize = 14;
            tableGen.Columns[1].FontSize = 14;
            tableGen.Columns[2].FontSize = 14;
            tableGen.Columns[3].FontSize = 12;
            tableGen.AddRow("Группа профпригодности", "Уязвимые качества", "Дата тестирования", "Дата переосвидетельствования");


            var professionalGroup = validationResults.ProfessionalGroup.HasValue ? validationResults.ProfessionalGroup.Value.ToString() : string.Empty;
            var examinationDate = validationResults.ExaminationDate.ToString("dd.MM.yyyy");
            var nextExamDate = validationResults.NextExaminationDate.HasValue ? validationResults.NextExaminationDate.Value.ToString("dd.MM.yyyy") : string.Empty;
            tableGen.AddRow(professionalGroup, failedTestsString, examinationDate, nextExamDate);

            return new Section() { Blocks = { tableGen.CreateTable() } };
        }

        private Block createConclusionSection(string conclusion)
        {
            var conclusionParagraph = new Paragraph { FontSize = 14d };
            conclusionParagraph.Inlines.Add(new Run("Заключение: ") { FontWeight = FontWeights.Bold });
            conclusionParagraph.Inlines.Add(new Run(conclusion));

            return new Section { Blocks = { conclusionParagraph } };
        }

        /// <summary>
        /// Verdict words shared by the per-test headings and the ПВ and ПУ verdicts.
        /// </summary>
        private class Strings
        {
            public static readonly string Normal = "НОРМА";
            public static readonly string Low = "НИЖЕ НОРМЫ";
        }
    }
}

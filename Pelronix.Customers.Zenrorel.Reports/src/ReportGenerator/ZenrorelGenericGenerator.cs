/*
 * Builds a WPF FlowDocument report that uses no validation rules. The page holds a header with
 * organization, title and goal, a table of personal data, one section per test with its results
 * table, an optional reliability coefficient line, the conclusion and a footer. The constructor
 * reads the profession and traffic lookup dictionaries from the testing tree metadata once, and
 * the testee table depends on them. CreateReport is the public entry point and adds blocks in the
 * order they appear on the page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Data;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Tests;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Tests.Reports.Wpf.Generic;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using Pelronix.Wpf;

namespace Pelronix.Customers.Zenrorel.Reports.ReportGenerator
{
    /// <summary>
    /// Apart from the two lookup dictionaries, which are only set in the constructor, no state is
    /// kept between CreateReport calls.
    /// </summary>
    public class ZenrorelGenericGenerator
    {
        /// <summary>
        /// Maps ProfessionId to display text; the as cast leaves it null if the metadata property
        /// is not a Dictionary&lt;int, string&gt;.
        /// </summary>
        private Dictionary<int, string> _professions;

        private Dictionary<int, string> _traffic;

        public ZenrorelGenericGenerator(ITestingTreeFactory testingTreeFactory)
        {
            var metadata = testingTreeFactory.GetMetadata();
            _professions = metadata.GetProperty("ProfessionTypes") as Dictionary<int, string>;
            _traffic = metadata.GetProperty("TrafficTypes") as Dictionary<int, string>;
        }

        public FlowDocument CreateReport(ZenrorelReportInfo reportInfo)
        {
            // The as cast yields null for any other entity type, and createTesteeInfoTable
            // dereferences the result, so the header must carry a ZenrorelTestee.
            var testee = reportInfo.Header.Testee.Entitie as ZenrorelTestee;
            var organization = AppStrings.GetString("Organization");

            var document = ReportHelper.CreateBlankDocument();
            document.Blocks.Add(createHeader(organization,goal: reportInfo.Goal));
            document.Blocks.Add(createTesteeInfoTable(testee, reportInfo.TestGroup.TestingDate));
            // AddRange enumerates the lazy iterator from createResultsSections here, so the
            // per-test sections are built at this point.
            document.Blocks.AddRange(createResultsSections(reportInfo.TestGroup));

            // The reliability coefficient line is added only when IOL.ContainsIOL reports it for
            // the group; otherwise no block at all stands between the results and the conclusion.
            if (IOL.ContainsIOL(reportInfo.TestGroup))
            {
                document.Blocks.Add(createIolSection(reportInfo.TestGroup));
            }

            document.Blocks.Add(createConclusionSection(reportInfo.Conclusion));
            document.Blocks.Add(Footer.Create(reportInfo.Header.UserName));
            return document;
        }

        /// <summary>
        /// CreateReport passes goal explicitly, so only the title default is used there. Blocks go
        /// organization first, then the grey title box, then the goal line.
        /// </summary>
        private Block createHeader(string organization, string title = "Протокол результатов обследования на УПДК МК", string goal = "динамический контроль")
        {
            var p = new Paragraph { FontSize = 14 };
            p.Inlines.Add(new Run("Цель обследования: ") { FontWeight = FontWeights.Bold });
            p.Inlines.Add(new Run(goal));

            return new Section() { Blocks = { createOrganizationBlock(organization), createHeaderBlock(title), p } };
        }

        /// <summary>
        /// Embeds UI elements in the flow document so the title renders as a full-width grey
        /// bordered box with centered bold text.
        /// </summary>
        private Block createHeaderBlock(string title)
        {
            return new BlockUIContainer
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
        }

        private Block createOrganizationBlock(string organization)
        {
            return new Paragraph
            {
                FontSize = 14,
                FontWeight = FontWeights.Medium,
                Margin = new Thickness(0d, 7d, 0d, 7d),
                Inlines = { new Run(organization) }
            };
        }

        private Block createTesteeInfoTable(ZenrorelTestee zenrorelTestee, DateTime testingDate)
        {
            // Only the year the experience began is shown, not a duration; a missing start date
            // leaves the cell empty.
            var expString = zenrorelTestee.StartExperienceDate.HasValue ? zenrorelTestee.StartExperienceDate.Value.Year.ToString() : string.Empty;

            var tableGen = new TableGenerator(2);
            tableGen.AddRow("Ф.И.О.", zenrorelTestee.FullName);
            tableGen.AddRow("Дата рождения", zenrorelTestee.BirthDate.ToString("dd.MM.yyyy"));
            tableGen.AddRow("Табельный номер", zenrorelTestee.PersonnalNumber);
            tableGen.AddRow("Стаж", expString);
            // Indexing throws KeyNotFoundException when an id has no entry in the metadata
            // dictionary; traffic is looked up for every profession here.
            tableGen.AddRow("Должность", _professions[zenrorelTestee.ProfessionId]);
            tableGen.AddRow("Вид движения", _traffic[zenrorelTestee.TrafficId]);
            // The testing date comes from the test group, not from any validation results.
            tableGen.AddRow("Дата тестирования", testingDate.ToString("dd.MM.yyyy"));

            return new Section() { Blocks = { tableGen.CreateTable() } };
        }


        /// <summary>
        /// Iterator: each yield produces one Section with the test's name in medium weight,
        /// followed by the block that ResultsTable renders for that test's results.
        /// </summary>
        private IEnumerable<Block> createResultsSections(TestGroupResults testGroup)
        {
            foreach (TestResults results in testGroup.TestResults)
            {
                var testInfoParagraph = new Paragraph { FontSize = 14d };
                var testName = Metadata.GetTestName(results.Test);
                testInfoParagraph.Inlines.Add(new Run(testName) { FontWeight = FontWeights.Medium });

                var testTable = new ResultsTable() { Results = results };

                var section = new Section();
                section.Blocks.Add(testInfoParagraph);
                section.Blocks.Add(testTable.CreateDocumentBlock());

                yield return section;
            }
        }

        private Block createIolSection(TestGroupResults results)
        {
            // This text stands when IOL.Calculate returns no value.
            var iolString = "Коэффициент надежности (КН) не определён";
            var iol = IOL.Calculate(results);
            if (iol.HasValue)
            {
                // IOL.IsNorma picks favourable or unfavourable wording; the value prints with one
                // decimal, so 3.46 shows as 3.5, with the decimal separator of the current
                // culture.
                iolString = (IOL.IsNorma(iol.Value))
                  ? String.Format("Благоприятный прогноз профессиональной надежности (КН = {0:f1})", iol.Value)
                  : String.Format("Неблагоприятный прогноз профессиональной надежности (КН = {0:f1})", iol.Value);
            }

            return new Paragraph() { FontSize = 14d, FontWeight = FontWeights.Medium, Inlines = { iolString } };
        }

        /// <summary>
        /// A bold label followed by the free-text conclusion in normal weight, wrapped in its own
        /// Section.
        /// </summary>
        private Block createConclusionSection(string conclusion)
        {
            var conclusionParagraph = new Paragraph { FontSize = 14d };
            conclusionParagraph.Inlines.Add(new Run("Заключение: ") { FontWeight = FontWeights.Bold });
            conclusionParagraph.Inlines.Add(new Run(conclusion));

            return new Section { Blocks = { conclusionParagraph } };
        }
    }
}

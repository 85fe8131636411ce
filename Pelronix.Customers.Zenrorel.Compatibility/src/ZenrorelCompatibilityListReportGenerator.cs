/*
 * Builds a printable FlowDocument that lists the employees found compatible with the testee
 * currently open in the compatibility viewer. CreateReport stacks its blocks in this order: the
 * organization name and grey title, then a two-column card of the testee's data, then either a
 * notice that no group is assigned or the compatible-employee table, and last a footer signed with
 * the logged-in user's name. Profession and traffic names come from two lookup tables read once
 * from the testing-tree metadata. The compatibility rows are fetched from the viewer on each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Tests.Reports.Wpf.Generic;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using ReportBlocks = Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using Pelronix.Wpf;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.ViewModels;

namespace Pelronix.Customers.Zenrorel.Compatibility
{
    public class ZenrorelCompatibilityListReportGenerator : ICompatibilityListReportGenerator
    {
        private ICompatibilityViewer _compatibilityViewer;
        private IAuthorizationManager _authorizationManager;
        private Dictionary<int, string> _professions;
        private Dictionary<int, string> _traffic;

        public ZenrorelCompatibilityListReportGenerator(ITestingTreeFactory testingTreeFactory, 
            ICompatibilityViewer compatibilityViewer,
            IAuthorizationManager authorizationManager) 
        {
            _compatibilityViewer = compatibilityViewer;
            _authorizationManager = authorizationManager;
            var metadata = testingTreeFactory.GetMetadata();

            // The as-casts leave a field null when the metadata property is missing or of another
            // type. The info table indexes both dictionaries, so they must be present for
            // CreateReport to work.
            _professions = metadata.GetProperty("ProfessionTypes") as Dictionary<int, string>;
            _traffic = metadata.GetProperty("TrafficTypes") as Dictionary<int, string>;
        }

        public FlowDocument CreateReport()
        {
            // The group check and the info table read this object directly, so the viewer's Testee
            // must be a ZenrorelTestee here.
            var zenrorelTestee = _compatibilityViewer.Testee as ZenrorelTestee;
            var organization = AppStrings.GetString("Organization");
            var writerName = _authorizationManager.AuthorizedUser.FullName;

            var document = ReportHelper.CreateBlankDocument();

            document.Blocks.Add(createHeader(organization));
            document.Blocks.Add(createTesteeInfoTable(zenrorelTestee, _compatibilityViewer.AttachedTestee));

            // Without a PVK group no compatibility list is shown, so the results table is replaced
            // by a bold notice. The footer is still added.
            if (!zenrorelTestee.PVKGroup.HasValue)
            {
                document.Blocks.Add(
                    new Paragraph(new Run("Группа не присвоена. Совместимость недоступна."))
                    {
                        FontSize = 16,
                        FontWeight = System.Windows.FontWeights.Bold,
                        Margin = new System.Windows.Thickness(0, 5, 0, 5)
                    });
            }
            else
            {
                document.Blocks.Add(createResultsTableHeader());
                document.Blocks.Add(createResultsTable());
            }            

            document.Blocks.Add(ReportBlocks.Footer.Create(writerName));

            return document;
        }

        private Block createHeader(string organization)
        {
            var titleBlock = new BlockUIContainer()
            {
                Child = new Border()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    Background = Brushes.LightGray,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new System.Windows.Thickness(1),
                    Child = new TextBlock()
                    {
                        Text = "Список совместимости сотрудника",
                        FontSize = 16,
                        FontWeight = System.Windows.FontWeights.Bold,
                        TextAlignment = System.Windows.TextAlignment.Center,
                        Margin = new System.Windows.Thickness(5)
                    }
                }
            };

            var organizationBlock = new Paragraph
            {
                FontSize = 14,
                FontWeight = System.Windows.FontWeights.Medium,
                Margin = new System.Windows.Thickness(0, 7, 0, 7)
            };

            organizationBlock.Inlines.Add(new Run(organization));

            // Blocks render in list order, so the organization line prints above the title box.
            return new Section()
            {
                Blocks = { organizationBlock, titleBlock }  
            };
        }

        private Block createTesteeInfoTable(ZenrorelTestee zenrorelTestee, Testee attachedTestee)
        {
            // Two columns at 1:3 star widths give the labels a quarter of the row and the values
            // the rest.
            var tableGen = new TableGenerator(2);
            tableGen.Columns[0].FontSize = 14;
            tableGen.Columns[0].FontWeight = System.Windows.FontWeights.Medium;
            tableGen.Columns[1].FontSize = 14;
            tableGen.Columns[0].Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
            tableGen.Columns[1].Width = new System.Windows.GridLength(3, System.Windows.GridUnitType.Star);

            // Indexing throws KeyNotFoundException if the testee's ProfessionId is not a key of
            // the metadata table.
            var professionText = _professions[zenrorelTestee.ProfessionId];
            // For profession ids 5 and 6 the traffic cell shows a dash and TrafficId is never
            // looked up, so it need not be a key in that case.
            var trafficText = zenrorelTestee.ProfessionId == 5 || zenrorelTestee.ProfessionId == 6 ? "-" : _traffic[zenrorelTestee.TrafficId];
            var associatedText = attachedTestee != null ? attachedTestee.FullName : "-";

            tableGen.AddRow("Ф.И.О.", zenrorelTestee.FullName);
            tableGen.AddRow("Дата рождения", zenrorelTestee.BirthDate.ToString("dd.MM.yyyy"));
            tableGen.AddRow("Табельный номер", zenrorelTestee.PersonnalNumber);
            tableGen.AddRow("Стаж", getExperience(zenrorelTestee.StartExperienceDate));
            tableGen.AddRow("Должность", professionText);
            tableGen.AddRow("Вид движения", trafficText);
            tableGen.AddRow("Прикреплен", associatedText);            

            return new Section()
            {
                Blocks = { tableGen.CreateTable() }
            };
        }

        /// <summary>
        /// Returns the whole years elapsed since startDate in words, with the Russian noun form
        /// chosen by the count. Returns an empty string when no date is set.
        /// </summary>
        private string getExperience(System.DateTime? startDate)
        {
            if (!startDate.HasValue) return string.Empty;

            var year = System.DateTime.Now.Year - startDate.Value.Year;
            // The plain year difference is one too high until this year's anniversary of the start
            // date. For example, a start in September read in March nine calendar years later
            // gives 9; the anniversary is still ahead, so the result is 8.
            if (System.DateTime.Now < startDate.Value.AddYears(year)) year--;

            string value = string.Empty;

            // Zero, or a negative count such as a start date in the future gives, prints as "менее
            // года".
            if (year <= 0)
            {
                value = "менее года";
            }
            else if (year % 10 == 1 && year % 100 != 11)
            {
                // Counts ending in 1 take "год" except those ending in 11. So 1 and 21 give "год",
                // while 11 falls through to "лет".
                value = $"{year} год";
            }
            else if (year % 10 >= 2 && year % 10 <= 4 && (year % 100 < 12 || year % 100 > 14))
            {
                // Counts ending in 2–4 take "года" unless the last two digits are 12–14. So 22
                // gives "22 года" and 12 gives "12 лет"; everything else, such as 5 or 20, gets
                // "лет".
                value = $"{year} года";
            }
            else
            {
                value = $"{year} лет";
            }
            return value;
        }

        private Block createResultsTableHeader()
        {
            return new Paragraph(new Run("Список совместимых сотрудников"))
            {
                FontSize = 16,
                FontWeight = System.Windows.FontWeights.Bold,
                Margin = new System.Windows.Thickness(0, 5, 0, 5)
            };
        }

        private Block createResultsTable()
        {
            // Only employees compatible by PVK are kept, so the PVK column of every data row reads
            // "Да".
            var compatibles = _compatibilityViewer.GetCompatibilityInfo().Where(c => c.CompatibleByPvk).ToArray();

            // With nothing to list, a short paragraph replaces the table, so the document never
            // shows an empty grid.
            if (compatibles.Length == 0)
            {
                return new Paragraph(new Run("Нет совместимых сотрудников"))
                {
                    FontSize = 14,
                    FontWeight = System.Windows.FontWeights.Medium,
                    Margin = new System.Windows.Thickness(0, 5, 0, 5)
                };
            }

            // The name column gets 2 star units, the sociometry column 0.9 and the other five 0.7
            // each. The total is 6.4, so the name takes about 31% of the width.
            var tableGen = new TableGenerator(7);

            tableGen.Columns[0].FontSize = 14;
            tableGen.Columns[0].Width = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
            tableGen.Columns[1].FontSize = 12;
            tableGen.Columns[1].Width = new System.Windows.GridLength(0.7, System.Windows.GridUnitType.Star);
            tableGen.Columns[2].FontSize = 12;
            tableGen.Columns[2].Width = new System.Windows.GridLength(0.7, System.Windows.GridUnitType.Star);
            tableGen.Columns[3].FontSize = 12;
            tableGen.Columns[3].Width = new System.Windows.GridLength(0.7, System.Windows.GridUnitType.Star);
            tableGen.Columns[4].FontSize = 12;
            tableGen.Columns[4].Width = new System.Windows.GridLength(0.7, System.Windows.GridUnitType.Star);
            tableGen.Columns[5].FontSize = 12;
            tableGen.Columns[5].Width = new System.Windows.GridLength(0.9, System.Windows.GridUnitType.Star);
            tableGen.Columns[6].FontSize = 12;
            tableGen.Columns[6].Width = new System.Windows.GridLength(0.7, System.Windows.GridUnitType.Star);

            // The heading row goes in through AddRow like any data row, so it uses the same column
            // fonts.
            tableGen.AddRow("Ф.И.О.", "Колонна", "ПВК", "Стаж", "Тест Лири", "Социометрия", "Уровень");

            // A false criterion leaves the cell blank rather than printing a "no", so only the
            // matched criteria stand out.
            System.Func<bool, string> map = (bool v) => v ? "Да" : string.Empty;

            foreach (var c in compatibles)
            {
                tableGen.AddRow(
                    c.FullName,
                    c.ColumnNumber,
                    map(c.CompatibleByPvk),
                    map(c.CompatibleByExpirience),
                    map(c.CompatibleByLeary),
                    map(c.CompatibleBySociometric),
                    c.Score.ToString()
                );
            }

            return tableGen.CreateTable();
        }
    }
}

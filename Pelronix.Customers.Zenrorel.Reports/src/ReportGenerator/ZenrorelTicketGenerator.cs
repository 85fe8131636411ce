/*
 * Builds a short examination ticket. CreateReport gathers the testee's name, profession, traffic
 * type, validation outcome and report texts into a TestGroupTicketInfo and hands it to a
 * TestGroupTicketGenerator, which produces the FlowDocument. Profession and traffic names come
 * from lookup dictionaries that the constructor reads once from the testing tree metadata.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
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
    public class ZenrorelTicketGenerator
    {
        private Dictionary<int, string> _professions;

        private Dictionary<int, string> _traffic;

        /// <summary>
        /// One ticket generator instance serves every CreateReport call made on this object.
        /// </summary>
        private TestGroupTicketGenerator _ticketGenerator = new TestGroupTicketGenerator();

        public ZenrorelTicketGenerator(ITestingTreeFactory testingTreeFactory)
        {
            var metadata = testingTreeFactory.GetMetadata();
            _professions = metadata.GetProperty("ProfessionTypes") as Dictionary<int, string>;
            _traffic = metadata.GetProperty("TrafficTypes") as Dictionary<int, string>;
        }


        public FlowDocument CreateReport(ZenrorelReportInfo reportInfo)
        {

            var testee = reportInfo.Header.Testee.Entitie as ZenrorelTestee;
            var validation = reportInfo.ValidationResults;
            // Null validation or no assigned group gives "-"; with null validation, FailedTests
            // and NextExamination below simply become null.
            var professionalGroup = (validation?.ProfessionalGroup.HasValue == true) ? validation.ProfessionalGroup.Value.ToString() : "-";

            var professionString = _professions[testee.ProfessionId];

            // Same rule as the PFO report: ProfessionId 5 or 6 shows "-" and skips the traffic
            // lookup.
            var trafficString = (testee.ProfessionId != 5 && testee.ProfessionId != 6)
                ? _traffic[testee.TrafficId]
                : "-";

            // The examination date comes from the test group, and the organization comes from the
            // report header rather than from AppStrings as in the other generators.
            var ticketData = new TestGroupTicketInfo
            {
                Title = "ТАЛОН ПСИХОФИЗИОЛОГИЧЕСКОГО ОБСЛЕДОВАНИЯ НА УПДК МК",
                FullName = testee.FullName,
                UserName = reportInfo.Header.UserName,
                ExaminationDate = reportInfo.TestGroup.TestingDate,
                Profession = professionString,
                Traffic = trafficString,
                FailedTests = validation?.FailedTestsString,
                AssignedGroup = professionalGroup,
                NextExamination = validation?.NextExaminationDate,
                Goal = reportInfo.Goal,
                Conclusion = reportInfo.Conclusion,
                Organization = reportInfo.Header.OrganizationTitle,
            };

           
            return _ticketGenerator.CreateTicket(ticketData);
        }


    }
}

/*
 * Builds a report document for one test's results. CreateReport fills a
 * GenericReportTemplateViewModel from the report info and results, then lays out a header view,
 * the body blocks and a footer view. It passes the blocks and the view model to the base
 * CreateDocument, which binds the view model as the data context. Subclasses change only the body
 * by overriding CreateReportBody; the default body is a single results table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using Pelronix.Tests.Reports.Wpf.ViewModels;
using Pelronix.Tests.Reports.Wpf.Views;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators
{
    internal class GenericReportGenerator : TestReportGenerator
    {
        #region Constructors
        /// <summary>
        /// Passes an empty resource name, so the base class falls back to the concrete type's own
        /// name for its resource dictionary path.
        /// </summary>
        public GenericReportGenerator(TestType testType = TestType.Undefined):base(String.Empty)
        {
            TestType = testType;
        }
        #endregion
        public override FlowDocument CreateReport(ReportInfo reportInfo, TestResults results)
        {
            //DataContext
            GenericReportTemplateViewModel dataContext = 
                new GenericReportTemplateViewModel() { Title = GetTestName(results.Test)};
            dataContext.TesteeInfo.SetInfo(reportInfo);
            dataContext.TestDate = results.BeginTime;
            dataContext.OrganizationTitle = reportInfo.OrganizationTitle;
            dataContext.UserName = reportInfo.UserName;

            //Blocks
            Block header = CreateHeader(new GenericReportHeaderView());
            IEnumerable<Block> body =CreateReportBody(reportInfo, results);
            Block footer = CreateFooter(new GenericReportFooterView());
            // Document order is header, then every body block, then footer; nothing is enumerated
            // until CreateDocument copies the sequence to an array.
            IEnumerable<Block> blocks = header.Append(body).Append(footer);

            return CreateDocument(dataContext, blocks);
        }

        protected virtual IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            return new ResultsTable() { Results = results }.CreateDocumentBlock().AsEnumerable();
        }
    }

}

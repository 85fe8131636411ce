/*
 * Abstract base for generators that turn test results into a WPF FlowDocument. Subclasses
 * implement CreateReport and build pages from the protected helpers. CreateHeader and CreateFooter
 * wrap views into blocks through ReportHelper, and a CreateDocument overload places the blocks in
 * a blank A4 document and binds the data context. Each instance also holds a lazily loaded
 * resource dictionary, named after the constructor argument or, when that is empty, after the
 * concrete class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;
using Pelronix.Tests.Reports.Wpf.ViewModels;
using Pelronix.Tests.Reports.Wpf.Views;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators
{
    internal abstract class TestReportGenerator : ITestReportGenerator
    {
        #region Public methods

        public abstract FlowDocument CreateReport(ReportInfo headerInfo, TestResults results);

        #endregion

        /// <summary>
        /// Nothing is loaded until Value is first read, so a missing or broken XAML file fails only
        /// at that point.
        /// </summary>
        protected Lazy<ResourceDictionary> Resources;

        public TestReportGenerator(String resourcesName)
        {
            Resources = createResourceDictionary(resourcesName);
        }

        #region Poperties
        /// <summary>
        /// Set by subclass constructors; the base never assigns it, so it stays at the enum's
        /// default value unless a subclass does.
        /// </summary>
        public TestType TestType { get; protected set; }
        #endregion

        #region Dependency properties
        #endregion
        #region Routed events
        #endregion

        #region Commands
        #endregion

        #region Event handles
        #endregion

        #region Implementation

        private static readonly Thickness TableCellMargin = new Thickness(3);
        private static readonly Thickness ZeroThickness = new Thickness(0);
        #endregion

        /// <summary>
        /// A newly constructed THeaderView becomes the first block, followed by the given blocks in
        /// order. Null entries are skipped, so callers can pass optional sections as null. The data
        /// context is bound last, and BindDataContext then waits for pending dispatcher work.
        /// </summary>
        protected static FlowDocument CreateDocument<THeaderView>
            (Object dataContext, params Block[] blocks) where THeaderView : UIElement, new()
        {
            FlowDocument document = ReportHelper.CreateBlankDocument();
            THeaderView headerView = new THeaderView();
            Block headerBlock = CreateHeader(headerView);
            document.Blocks.Add(headerBlock);

            document.Blocks.AddRange(blocks.Where((Block b) => b != null)); //Удалит null-блоки
            document.BindDataContext(dataContext);
            return document;
        }

        /// <summary>
        /// Same as the generic overload but without an automatic header.
        /// </summary>
        protected static FlowDocument CreateDocument(object dataContext, params Block[] blocks)
        {
            FlowDocument document = ReportHelper.CreateBlankDocument();
            document.Blocks.AddRange(blocks.Where((Block b) => b != null)); //Удалит null-блоки
            document.BindDataContext(dataContext);
            return document;
        }

        /// <summary>
        /// Materializes the sequence, so lazy Append chains are enumerated here exactly once.
        /// </summary>
        protected static FlowDocument CreateDocument(object dataContext, IEnumerable<Block> blocks)
        {
            return CreateDocument(dataContext, blocks.ToArray());
        }

        protected static Block CreateHeader(UIElement header)
        {
            return ReportHelper.CreateHeader(header);
        }

        protected static Block CreateFooter(UIElement footer)
        {
            return ReportHelper.CreateFooter(footer);
        }

        /// <summary>
        /// Looks up the display name through Metadata; GenericReportGenerator uses it as the
        /// document title.
        /// </summary>
        protected static String GetTestName(TestType test)
        {
            return Metadata.GetTestInfo(test).TestName;
        }

        /// <summary>
        /// Runs from the base constructor, yet GetType() already returns the concrete subclass.
        /// Example: an empty name in GenericReportGenerator gives the relative URI
        /// /Pelronix.Tests.Reports.Wpf;component/Resources/GenericReportGenerator.xaml.
        /// </summary>
        private Lazy<ResourceDictionary> createResourceDictionary(string resourcesName)
        {
            if (String.IsNullOrEmpty(resourcesName))
                resourcesName = this.GetType().Name;
            Uri resourceUri = new Uri("/Pelronix.Tests.Reports.Wpf;component/Resources/" + resourcesName + ".xaml", UriKind.Relative);
            return new Lazy<ResourceDictionary>(() => new ResourceDictionary() { Source = resourceUri });
        }

    }
}

/*
 * Produces a ticket FlowDocument by taking the Section stored under the key TicketForm in a XAML
 * resource dictionary and binding the document to a TestGroupTicketInfo. The dictionary is loaded
 * on the first CreateTicket call and then reused by the same generator instance.
 */
using System;
using System.Windows.Documents;
using System.Windows;

namespace Pelronix.Tests.Reports.Wpf.Generic
{
    public class TestGroupTicketGenerator
    {
        private Lazy<ResourceDictionary> _resources;

        public TestGroupTicketGenerator()
        {
            _resources = new Lazy<ResourceDictionary>(() =>
            {
                var packUri = "/Pelronix.Tests.Reports.Wpf;component/Resources/TestGroupTicket.xaml";
                return new ResourceDictionary { Source = new Uri(packUri, UriKind.Relative) };
            });
        }

        public FlowDocument CreateTicket(TestGroupTicketInfo info)
        {
            Section ticketForm = _resources.Value["TicketForm"] as Section;
            FlowDocument document = ReportHelper.CreateBlankDocument();
            document.Blocks.Add(ticketForm);
            document.BindDataContext(info);
            return document;
        }
    }
}

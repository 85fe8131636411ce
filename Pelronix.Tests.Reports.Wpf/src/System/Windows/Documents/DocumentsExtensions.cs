/*
 * Extensions for WPF documents, declared in the System.Windows.Documents namespace so they apply
 * wherever that namespace is imported. BindDataContext sets a document's data context, then blocks
 * until the current dispatcher has run its queued work above idle priority, so bindings are
 * resolved before the document is used. SaveToXps writes a fixed document's pages into an
 * uncompressed XPS file.
 */
using System;
using System.IO;
using System.Windows.Xps.Packaging;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Serialization;
using System.Windows;
using System.Windows.Threading;
using System.IO.Packaging;
using System.Windows.Xps;


namespace System.Windows.Documents
{
    public static class DocumentsExtensions
    {
        public static void BindDataContext(this FixedDocument document, Object dataSource)
        {
            document.DataContext = dataSource;
            // Invoking an empty callback at SystemIdle returns only after queued higher-priority
            // work, such as data binding and layout, has run.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.SystemIdle,
                new DispatcherOperationCallback(delegate { return null; }), null);
        }

        public static void BindDataContext(this FlowDocument document, Object dataSource)
        {
            document.DataContext = dataSource;
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.SystemIdle,
                new DispatcherOperationCallback(delegate { return null; }), null);
        }

        public static void SaveToXps(this FixedDocument document, string xpsFilename)
        {
            // FileMode.Create overwrites an existing file; the nested usings close the document,
            // package and stream only after Commit has written the pages.
            using (FileStream stream = new FileStream(xpsFilename, FileMode.Create))
            {
                using (Package p = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (var xpsDocument =
                        new XpsDocument(p, CompressionOption.NotCompressed))
                    {
                        // The second argument turns batch mode off.
                        XpsSerializationManager serializationManager = new XpsSerializationManager(new XpsPackagingPolicy(xpsDocument), false);
                        DocumentPaginator paginator = document.DocumentPaginator;

                        serializationManager.SaveAsXaml(paginator);
                        serializationManager.Commit();
                    }
                }
            }
        }
    }
}

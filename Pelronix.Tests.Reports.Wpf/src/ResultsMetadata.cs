/*
 * Display metadata for single results, holding a dimension text and a flag for showing the result
 * in the report. The metadata is read from one XAML resource dictionary that is loaded on first
 * use and shared by all callers.
 */
#region Using directives
using System;
using System.Windows;
#endregion

namespace Pelronix.Tests.Reports.Wpf
{
    class ResultsMetadata
    {
        #region Constructors
        #endregion

        #region Public methods
        #endregion

        #region Poperties
        public String Dimension { get; internal set; }
        public Boolean ShowInReport { get; internal set; }
        #endregion

        #region Public methods
        public static ResultsMetadata Get(TestType test, String resultsKey)
        {
            // Example: a test whose enum name is Alpha with key Score looks up "Alpha: Score". A
            // missing key, or a resource of another type, returns null.
            String key = test.ToString() + ": " + resultsKey;
            return _resources.Value[key] as ResultsMetadata;
        }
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
        private static readonly String ResourcesPath 
            = "/Pelronix.Tests.Reports.Wpf;component/Resources/ResultsMetadata.xaml";
        /// <summary>
        /// Static and lazy, so the dictionary loads once, on the first Get call.
        /// </summary>
        private static Lazy<ResourceDictionary> _resources = new Lazy<ResourceDictionary>(() => 
            new ResourceDictionary() { Source = new Uri(ResourcesPath, UriKind.Relative) });
        #endregion
    }
}

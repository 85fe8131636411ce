/*
 * Bindable data context for generic report views: title, test date, user, organization and nested
 * testee info. Every setter goes through Prism's SetProperty, which raises PropertyChanged only
 * when the value changes. Views bound to the document therefore update as a generator fills these
 * properties in.
 */
using Prism.Mvvm;
using System;

namespace Pelronix.Tests.Reports.Wpf.ViewModels
{
    public class GenericReportTemplateViewModel:BindableBase
    {
        private string title;
        private DateTime _testDate;
        private String _userName;
        private String _organizationTitle;
        /// <summary>
        /// Created up front, so GenericReportGenerator can call TesteeInfo.SetInfo without creating
        /// the object first.
        /// </summary>
        private TesteeInfoViewModel _testeeInfo = new TesteeInfoViewModel();



        public string Title
        {
            get 
            { 
                return title;
            }
            set
            {
                SetProperty(ref title, value);
            }
        }

        public DateTime TestDate
        {
            get { return _testDate; }
            set { SetProperty(ref _testDate, value); }
        }

        public String UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        public String OrganizationTitle
        {
            get {return _organizationTitle; }
            set { SetProperty(ref _organizationTitle, value); }
        }

        public TesteeInfoViewModel TesteeInfo
        {
            get { return _testeeInfo; }
            set { SetProperty(ref _testeeInfo, value); }
        }


    }
}

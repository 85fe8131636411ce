/*
 * Bindable testee details for report views. SetInfo copies the fields from a ReportInfo's testee,
 * and change notifications fire only for values that differ.
 */
using Prism.Mvvm;
using System;
using System.Windows.Media.Imaging;

namespace Pelronix.Tests.Reports.Wpf.ViewModels
{
    public class TesteeInfoViewModel : BindableBase
    {
        private String _fullName;
        private DateTime _birthDate;
        private BitmapImage _photo;
        private String _profession;
        private String _jobAddress;

        public String FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }

        public DateTime BirthDate
        {
            get { return _birthDate; }
            set { SetProperty(ref _birthDate, value); }
        }

        public BitmapImage Photo
        {
            get { return _photo; }
            set { SetProperty(ref _photo, value); }
        }

        public String Profession
        {
            get { return _profession; }
            set { SetProperty(ref _profession, value); }
        }

        public String JobAddress
        {
            get { return _jobAddress; }
            set { SetProperty(ref _jobAddress, value); }
        }

        /// <summary>
        /// Requires info and info.Testee to be non-null. The testee's Comment goes into Profession,
        /// while JobAddress is not touched and keeps any earlier value.
        /// </summary>
        public void SetInfo(ReportInfo info)
        {
            FullName = info.Testee.Name;
            Photo = info.Testee.Photo;
            BirthDate = info.Testee.BirthDate;
            Profession = info.Testee.Comment;
        }
    }
}

/*
 * A list row for one testee. It keeps the Testee entity it was built from and copies that entity's
 * full name and birth date into properties that raise change notifications, so bound cells refresh
 * each time Update is called with newer data.
 */
using System;
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets.ViewModels
{
    /// <summary>
    /// Строка списка испытуемых.
    /// </summary>
    public class TesteeCollectionRowViewModel : BindableBase
    {
        private Testee _sourceData;
        private string _fullName;
        private DateTime _birthDate;

        /// <summary>
        /// Leaves the entity and name null and the date at DateTime.MinValue until Update is
        /// called.
        /// </summary>
        public TesteeCollectionRowViewModel()
        {
        }

        public TesteeCollectionRowViewModel(Testee testee)
        {
            Update(testee);
        }

        /// <summary> Испытуемый. </summary>
        public Testee SourceData
        {
            get { return _sourceData; }
            private set { SetProperty(ref _sourceData, value); }
        }

        public string FullName
        {
            get { return _fullName; }
            private set { SetProperty(ref _fullName, value); }
        }

        public DateTime BirthDate
        {
            get { return _birthDate; }
            private set { SetProperty(ref _birthDate, value); }
        }

        /// <summary>
        /// Показывает в строке данные испытуемого.
        /// </summary>
        public virtual void Update(Testee testee)
        {
            // The entity itself is kept so that the owning list can match rows by SourceData.Id.
            // The name and date are copies, and only a later Update refreshes them.
            SourceData = testee;
            FullName = testee.FullName;
            BirthDate = testee.BirthDate;
        }
    }
}

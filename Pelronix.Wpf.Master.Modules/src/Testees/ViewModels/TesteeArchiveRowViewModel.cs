using System;

using Pelronix.Data.Entities;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !Viewmodel<br/>
    ///     
    ///     Базовая модель представления для испытуемого из архива
    /// </summary>
    public class TesteeArchiveRowViewModel : TesteeCollectionRowViewModel
    {
        #region Закрытые поля

        private DateTime? _removeDate;

        #endregion Закрытые поля

        #region Конструктор
        public TesteeArchiveRowViewModel()
        {
        }
        /// <summary>
        ///     Конструктор модели представления
        /// </summary>
        /// <param name="testee">Испытуемый</param>
        public TesteeArchiveRowViewModel(Testee testee) : base(testee)
        {
        }

        #endregion Конструктор

        #region Свойства, привязанные к представлению


        /// <summary>
        ///     Дата удаления с которой испытуемый перемещен в архив
        /// </summary>
        public DateTime? RemoveDate
        {
            get { return _removeDate; }
            private set { SetProperty(ref _removeDate, value); }
        }

        #endregion Свойства, привязанные к представлению

        #region Открытие методы
        
        public override void Update(Testee testee)
        {
            base.Update(testee);
            RemoveDate = testee.RemoveDate;
        }

        #endregion Открытие методы
    }
}

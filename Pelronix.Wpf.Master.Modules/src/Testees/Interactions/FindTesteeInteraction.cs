using System.Collections.Generic;
using System.ComponentModel;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Testees.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions
{
    /// <summary>
    /// Диалог поиска испытуемого по имени: подтвердить можно выбранного в результатах поиска.
    /// </summary>
    class FindTesteeInteraction : ConfirmationInteraction
    {
        public FindTesteeInteraction()
        {
            InteractionData.PropertyChanged += onInteractionDataChanged;
        }

        /// <summary>
        /// Поиск испытуемых.
        /// </summary>
        public TesteeFindViewModel InteractionData { get; } = new TesteeFindViewModel();

        /// <summary>
        /// Выбранный испытуемый, null - если выбор не подтвержден.
        /// </summary>
        public TesteeShortInfo SelectedTestee => Confirmed ? InteractionData.SelectedTestee : null;

        /// <summary>
        /// Устанавливает испытуемых, среди которых идет поиск.
        /// </summary>
        public void SetData(IEnumerable<TesteeShortInfo> testees)
        {
            InteractionData.SetTestees(testees);
        }

        protected override bool CanConfirm()
        {
            return InteractionData.SelectedTestee != null;
        }

        private void onInteractionDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InteractionData.SelectedTestee))
                AcceptCommand.RaiseCanExecuteChanged();
        }
    }
}

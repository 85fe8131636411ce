/*
 * Restricts the shared show-compatibility command to selected testees of the customer testee type
 * that pass the compatibility condition. Execution itself is left to the base command.
 */
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.Commands;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Customers.Zenrorel.Compatibility.Commands
{
    public class ShowCompatibilityCommand : Pelronix.Wpf.Master.Modules.Compatibility.Commands.ShowCompatibilityCommand
    {
        public ShowCompatibilityCommand(ITesteeSelection testeesSelection, ICompatibilityViewer compatibilityViewer) 
            : base(testeesSelection, compatibilityViewer)
        {
        }

        public override bool CanExecute(object parameter)
        {
            var testee = TesteesSelection.SelectedTestee as ZenrorelTestee;

            // The type check comes first, so an empty selection or another testee type yields
            // false before IsSuitable is reached.
            return testee != null && CompatibilityCondition.IsSuitable(testee);
        }
    }
}

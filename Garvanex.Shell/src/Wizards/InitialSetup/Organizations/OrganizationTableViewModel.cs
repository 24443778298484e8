/*
 * Table view model for organization rows; it only fixes WizardTableViewModel's item type and
 * passes the binding list through.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Wizards.Utils;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    public class OrganizationTableViewModel  : WizardTableViewModel<OrganizationTableItem>
    {
        public OrganizationTableViewModel(BindingList<OrganizationTableItem> itemsSource) : base(itemsSource)
        {
        }
    }
}

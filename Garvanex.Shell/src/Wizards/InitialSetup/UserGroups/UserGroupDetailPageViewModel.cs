using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// The groups the wizard adds: Add makes a new group in the wizard's data set, Delete takes the chosen one out.
    /// Every group needs a title no other group has.
    /// </summary>
    [View(typeof(UserGroupDetailPageView))]
    public class UserGroupDetailPageViewModel : WizardRowsPageViewModel<UserGroupTableItem, UserGroup>
    {
        public UserGroupDetailPageViewModel(UserGroupWizardViewModel wizard) : base(wizard.Table, x => new UserGroupTableItem(x))
        {
            Wizard = wizard;
            AddValidationRule(() => this, x => !x.Wizard.UserGroups.Any(Wizard.IsTitleMissingOrTaken),
                x => Resources.UserGroupDetailPageViewModel_Title_Error);
        }

        public UserGroupWizardViewModel Wizard { get; }
    }

    /// <summary>
    /// Page view of <see cref="UserGroupDetailPageViewModel"/>: the groups with their titles.
    /// </summary>
    public class UserGroupDetailPageView : WizardRowsPageView
    {
        public UserGroupDetailPageView()
        {
            GridViewBinder.AddColumn(c => c.NewColumn(Garvanex.Controls.Grids.Helpers.GridColumnType.TextEditor, Resources.UserGroupDetailPageView_TitleColumn, 300, (UserGroupTableItem x) => x.Title));
        }
    }
}

using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// The groups the wizard adds: Add makes a new group in the wizard's data set, Delete takes the chosen one out.
    /// Every group needs a title no other group has.
    /// </summary>
    [View(typeof(UserGroupDetailPageView))]
    public class UserGroupDetailPageViewModel : PageViewModel, IWizardRowsPageViewModel
    {
        public UserGroupDetailPageViewModel(UserGroupWizardViewModel wizard)
        {
            Wizard = wizard;
            CreateCommand = new HardCommand(ExecuteCreateCommand);
            Wizard.Table.Deleted += (s, e) =>
            {
                foreach (UserGroupTableItem item in e.Items)
                {
                    Wizard.UserGroups.Remove(item);
                }

                Update();
            };
            Wizard.UserGroups.ListChanged += (s, e) => Update();
            AddValidationRule(() => this, x => !x.Wizard.UserGroups.Any(Wizard.IsTitleMissingOrTaken),
                x => Resources.UserGroupDetailPageViewModel_Title_Error);
        }

        public UserGroupWizardViewModel Wizard { get; }

        public IBaseGridViewModel Table => Wizard.Table;

        public ICommand CreateCommand { get; }

        public ICommand DeleteCommand => Wizard.Table.DeleteCommand;

        public override bool RequestSave()
        {
            return Validate();
        }

        private void ExecuteCreateCommand()
        {
            var item = new UserGroupTableItem(new UserGroup
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                FolderId = Globals.CurrentSession.DefaultFolderId,
            });
            Wizard.UserGroups.Add(item);
            Wizard.Table.Current = item;
        }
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

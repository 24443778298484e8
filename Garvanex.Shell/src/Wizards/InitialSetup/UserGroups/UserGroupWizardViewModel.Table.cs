using System;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    public partial class UserGroupWizardViewModel
    {
        private UserGroupTableViewModel _table;

        /// <summary>
        /// The groups as the pages show them; its current group is the one the resources and administration
        /// pages edit.
        /// </summary>
        public UserGroupTableViewModel Table => _table ?? (_table = new UserGroupTableViewModel(UserGroups));

        /// <summary>
        /// Whether the title is missing, or another group of the wizard or of the server has it.
        /// </summary>
        public bool IsTitleMissingOrTaken(UserGroupTableItem item)
        {
            var title = item.Title?.Trim();
            if (string.IsNullOrEmpty(title))
            {
                return true;
            }

            return UserGroups.Any(x => x != item && string.Equals(x.Title?.Trim(), title, StringComparison.CurrentCultureIgnoreCase))
                || Globals.CurrentSession.DataReader.GetCache<UserGroup>().Values.Any(x => x.Id != item.UserGroup.Id && string.Equals(x.Title?.Trim(), title, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}

/*
 * Fills the selector's item list with the given external user groups, in enumeration order and
 * keeping any duplicates.
 */
using System.Collections.Generic;
using BindingFoundation;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    /// <summary>
    /// View model for <see cref="ExternalUserGroupGridSelectorView"/>.
    /// </summary>
    public class ExternalUserGroupGridSelectorViewModel : GridSelectorViewModelBase<ExternalUserGroup>
    {
        #region Constructors

        public ExternalUserGroupGridSelectorViewModel(IEnumerable<ExternalUserGroup> externalUserGroups)
        {
            // List-change events stay suspended while the list is cleared and refilled. A null
            // sequence throws at the foreach.
            using (this.Items.SuspendListChangedEvents())
            {
                this.Items.Clear();
                foreach (var externalUserGroup in externalUserGroups)
                {
                    this.Items.Add(externalUserGroup);
                }
            }
        }

        #endregion
    }
}

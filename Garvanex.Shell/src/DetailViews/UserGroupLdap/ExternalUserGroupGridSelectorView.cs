/*
 * Grid dialog that lists external user groups in one text column, from which a single group can be
 * picked.
 */
using BindingFoundation;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    /// <summary>
    /// View for selecting an available LDAP group.
    /// </summary>
    public class ExternalUserGroupGridSelectorView : GridSelectorViewBase<ExternalUserGroup>
    {
        #region Constructors

        public ExternalUserGroupGridSelectorView()
        {
            // The column is captioned as the title but shows each group's FullName, which is the
            // value the LDAP detail page matches and stores.
            this.GridViewBinder.AddColumn(c => c.NewColumn<ExternalUserGroup, string>(
                    GridColumnType.Text, Resources.TitleColumn_Caption, 200, x => x.FullName));

            this._gridView.SingleSelect();
        }

        #endregion
    }
}

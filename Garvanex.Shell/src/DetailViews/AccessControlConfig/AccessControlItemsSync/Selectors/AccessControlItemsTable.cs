/*
 * Grid view model of AccessControlTreeGridItem rows that reads and writes each row's check state
 * by index. It calls Update only when a state actually changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Selectors
{
    public class AccessControlItemsTable : BaseGridViewModel<AccessControlTreeGridItem>, ICheckStateHandler
    {
        public AccessControlItemsTable()
            : base((BindingList<AccessControlTreeGridItem>) null)
        {
        }

        public void SetCheckState(int id, CheckState checkState)
        {
            var item = Items[id];
            if (item.CheckState != checkState)
            {
                item.CheckState = checkState;
                Update();
            }
        }

        /// <summary>
        /// id is used directly as the index into Items.
        /// </summary>
        public CheckState GetCheckState(int id)
        {
            return Items[id].CheckState;
        }

        /// <summary>
        /// Indeterminate rows count as checked here, because only Unchecked rows are excluded.
        /// </summary>
        public IList<AccessControlTreeGridItem> GetCheckedItems()
        {
            return Items.Where(x => x.CheckState != CheckState.Unchecked).ToList();
        }
    }
}

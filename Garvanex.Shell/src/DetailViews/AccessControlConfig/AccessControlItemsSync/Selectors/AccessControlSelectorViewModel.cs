/*
 * Selector dialog view model over an AccessControlItemsTable that sets its caption and icon. It
 * blocks OK until a usable item is checked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Selectors
{
    public sealed class AccessControlSelectorViewModel : MultipleSelectorBaseViewDialogViewModel
    {
        private readonly AccessControlItemsTable _table;
        public AccessControlSelectorViewModel(AccessControlItemsTable table)
            : base(table)
        {
           _table = table;
            ExecutingOkCommand += CheckMultipleSelectorBaseViewDialogViewModel_ExecutingOkCommand;
            Caption = Resources.Utils_SelectAccessControl_Available_items;
            IconBitmap = (Bitmap) ImageHelper.GetImage16(ImageType.MultipleItemsPermissionEditor);
        }

        /// <summary>
        /// Cancels OK unless at least one row is fully Checked, selectable and not virtual.
        /// Indeterminate rows do not count here, unlike in GetCheckedItems.
        /// </summary>
        private void CheckMultipleSelectorBaseViewDialogViewModel_ExecutingOkCommand(object sender, CancelEventArgs e)
        {
            var hasItemsToSelect =
                _table.Items.Any(
                    x => x.CheckState == CheckState.Checked && x.IsSelectable && !x.IsVirtual);

            e.Cancel = !hasItemsToSelect;
        }
    }
}

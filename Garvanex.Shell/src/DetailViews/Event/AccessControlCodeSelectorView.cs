/*
 * Grid picker for access-control event codes, with a code column and a description column and
 * single-row selection.
 */
using System.Linq.Expressions;
using Garvanex.Controls;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using DevExpress.XtraGrid;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Event
{
	public class AccessControlCodeSelectorView : GridSelectorViewBase<AccessControlEventRaw>
	{
        public AccessControlCodeSelectorView()
        {
            // The code column sorts by displayed text with the shared default string comparer.
            GridViewBinder.AddColumn(c => c.NewColumn<AccessControlEventRaw, string>(GridColumnType.TextEditor, Resources.Table_Column_Code, 200, x => x.CodeString)
                .CompareWith(UiGlobals.Comparers.DefaultStringComparer, ColumnSortMode.DisplayText))
                .AddColumn(c => c.NewColumn<AccessControlEventRaw, string>(GridColumnType.TextEditor, Resources.Table_Column_Description, 200, x => x.Description));

            _gridView.SingleSelect();
        }
	}
}

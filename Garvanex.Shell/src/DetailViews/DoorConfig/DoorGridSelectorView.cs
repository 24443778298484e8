/*
 * Defines a grid picker for door records that shows each door's system id and title in two
 * 200-wide string columns and lets the user select one row at a time.
 */
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.DoorConfig
{
    /// <summary>
    /// Door selector.
    /// </summary>
    public class DoorGridSelectorView : GridSelectorViewBase<DoorRaw>
    {
        public DoorGridSelectorView()
        {
            GridViewBinder
                 .AddColumn(c => c.NewColumn<DoorRaw, string>(GridColumnType.String, Resources.Door_System_Id_ColumnCaption, 200, x => x.SystemId))
                .AddColumn(c => c.NewColumn<DoorRaw, string>(GridColumnType.String, Resources.TitleColumn_Caption, 200, x => x.Title));
            // Runs after the columns are added, which limits the selection to a single door.
            _gridView.SingleSelect();
        }
    }
}

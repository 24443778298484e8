/*
 * Grid dialog for choosing one local directory, with one LocalDirectoryInfo per row showing its
 * path, free space and total size.
 */
using BindingFoundation;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// View for selecting a local directory.
    /// </summary>
    public class LocalDirectorySelectorView : GridSelectorViewBase<LocalDirectoryInfo>
    {
        #region Constructors

        public LocalDirectorySelectorView()
        {
            // The path column is 200 wide. The two size columns are 100 wide each, read byte
            // counts from LocalDirectoryInfo, render them through the shared binary-bytes
            // formatter and align their text to the near edge.
            this.GridViewBinder
                .AddColumn(c => c.NewColumn<RecordingDiskInformation, string>(GridColumnType.Text, Resources.DirectoriesTableView_PathColumn_Caption, 200, x => x.Path))
                    .AddColumn(c => c.NewColumn<LocalDirectoryInfo, long>(Resources.DirectoriesTableView_FreeSpaceColumn_Caption, 100, x => x.FreeSpace)
                                        .FormatWith(Globals.Formatters.BinaryBytesFormatter)
                                        .AlignText(DevExpress.Utils.HorzAlignment.Near, true))
                    .AddColumn(c => c.NewColumn<LocalDirectoryInfo, long>(Resources.DirectoriesTableView_TotalSizeColumn_Caption, 100, x => x.TotalSpace)
                                        .FormatWith(Globals.Formatters.BinaryBytesFormatter)
                                        .AlignText(DevExpress.Utils.HorzAlignment.Near, true));

            // Limits the grid to one selected row at a time.
            this._gridView.SingleSelect();
        }

        #endregion
    }
}

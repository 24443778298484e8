/*
 * Displays a FolderItemsTable in a DevExpress TreeList, which nests the items itself from each
 * item's Id and ParentId and shows one unlabeled, read-only text column. Binding gives the tree
 * the view model's ItemsSource and gives the TreeListHandler the view model itself. Unbinding
 * clears both in reverse order. Every change of the tree's selection pushes the selected folders
 * that are selectable to the table.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Garvanex.Controls.Grids.CustomTreeList;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Common.Folders
{
    /// <summary>
    ///     Shows the folders of a <see cref="FolderItemsTable" /> as a tree (a folder under its parent folder) and
    ///     hands the selected folders to the table.
    /// </summary>
    public class FolderTreeListView : TreeListViewBase
    {
        private readonly TreeList _tree;
        private readonly TreeListHandler _treeListHandler;

        public FolderTreeListView()
        {
            _tree = new TreeList
            {
                Dock = DockStyle.Fill,
                KeyFieldName = nameof(FolderTreeGridItem.Id),
                ParentFieldName = nameof(FolderTreeGridItem.ParentId)
            };
            _tree.OptionsView.ShowColumns = false;
            _tree.OptionsBehavior.Editable = false;
            // Column auto-population is off so only the display-text column added next appears.
            _tree.OptionsBehavior.AutoPopulateColumns = false;
            _tree.Columns.Add(new TreeListColumn { FieldName = nameof(FolderTreeGridItem.DisplayText), Name = "_displayText", Visible = true });
            _tree.SelectionChanged += Tree_SelectionChanged;
            Controls.Add(_tree);

            _treeListHandler = new TreeListHandler(_tree);
            ViewModelBinding += FolderTreeListView_ViewModelBinding;
            ViewModelUnbinding += FolderTreeListView_ViewModelUnbinding;
            AutoExpand = true;
        }

        /// <summary>
        ///     Whether several folders can be selected at once.
        /// </summary>
        public bool MultiSelect
        {
            // Reads and writes the tree's own option, so it can be set before or after binding.
            get => _tree.OptionsSelection.MultiSelect;
            set => _tree.OptionsSelection.MultiSelect = value;
        }

        /// <summary>
        /// Does nothing while no view model is bound.
        /// </summary>
        public void Search(string criteria) => ViewModel?.Search(criteria);

        private FolderItemsTable Table => ViewModel as FolderItemsTable;

        private void FolderTreeListView_ViewModelBinding(object sender, EventArgs e)
        {
            _tree.DataSource = ViewModel.ItemsSource;
            _treeListHandler.DataSource = ViewModel;
        }

        private void FolderTreeListView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // The handler is cleared before the tree's source, the reverse of the binding order.
            _treeListHandler.DataSource = null;
            _tree.DataSource = null;
        }

        /// <summary>
        ///     Only selectable folders go to the table.
        /// </summary>
        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            // OfType skips records that are not FolderTreeGridItem; with no table bound the
            // selection is dropped, and an empty selection passes an empty list.
            Table?.SetSelectedItems(_tree.Selection
                .Select(node => _tree.GetDataRecordByNode(node))
                .OfType<FolderTreeGridItem>()
                .Where(x => x.IsSelectable)
                .ToList());
        }
    }
}

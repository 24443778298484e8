using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomTreeList;
using Garvanex.Controls.Grids.Helpers;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    /// <summary>
    /// Shows the rows of an items table as a tree (a row under the row its ParentId names): the
    /// HTML title and the HTML information of each. The current row follows the focused node.
    /// Also serves the access control items page, whose rows have the same fields.
    /// </summary>
    public class ItemsTreeView : TreeListViewBase
    {
        private readonly TreeList _tree;
        private readonly TreeListHandler _treeListHandler;

        public ItemsTreeView()
        {
            _tree = new TreeList
            {
                Dock = DockStyle.Fill,
                Name = "_tree",
                KeyFieldName = nameof(Item.Id),
                ParentFieldName = nameof(Item.ParentId)
            };
            _tree.OptionsView.ShowColumns = false;
            _tree.OptionsBehavior.Editable = false;
            _tree.OptionsBehavior.AutoPopulateColumns = false;
            _tree.Columns.Add(new TreeListColumn { FieldName = nameof(Item.HtmlDisplayName), Name = "_displayName", Visible = true });
            _tree.Columns.Add(new TreeListColumn { FieldName = nameof(Item.HtmlInfo), Name = "_info", Visible = true });
            Controls.Add(_tree);

            // Carries the table's state as a value for the page's error manager; it shows nothing itself.
            ItemsErrorHolder = new GarvanexTextEdit { Dock = DockStyle.Bottom, Name = "_itemsErrorHolder", Visible = false, TabStop = false };
            Controls.Add(ItemsErrorHolder);

            _treeListHandler = new TreeListHandler(_tree);
            ViewModelBinding += ItemsTreeView_ViewModelBinding;
            ViewModelUnbinding += ItemsTreeView_ViewModelUnbinding;
            AutoExpand = true;
        }

        public BaseEdit ItemsErrorHolder { get; }

        private void ItemsTreeView_ViewModelBinding(object sender, EventArgs e)
        {
            _tree.DataSource = ViewModel.ItemsSource;
            _treeListHandler.DataSource = ViewModel;
        }

        private void ItemsTreeView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _treeListHandler.DataSource = null;
            _tree.DataSource = null;
        }
    }
}

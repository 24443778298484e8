/*
 * Binds a read-only, single-select tree list to the view model's ItemsSource and keeps a
 * TreeListHandler pointed at that view model while it is bound. The base view's binding and
 * unbinding events decide when the data source is set and when it is cleared. The one visible
 * column reads the Title field and is ordered by the CompareNodeValues handler, and GetStateImage
 * chooses each node's icon. Nodes are created as ElementTreeListNode instances that capture their
 * record when they are built. InitializeComponent must run before the constructor touches
 * _displayTitle or _textEdit, because it creates them.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Editors.GlyphSkinnedTextEdit;
using Garvanex.Controls.Grids.CustomTreeList;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views.Grids;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

#endregion

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements
{
    /// <summary>
    /// Shows a channel's elements as a tree: lower Priority first, then Title, with each node's
    /// icon taken from the element's ImageType.
    /// </summary>
    public class ElementsTreeListView : TreeListViewBase
    {
        /// <summary>
        /// The handler is given the view model on binding and loses it on unbinding, so between
        /// those events it points at no data source.
        /// </summary>
        private readonly TreeListHandler _treeListhandler;
        private IContainer components;
        private GarvanexTreeListColumn _displayTitle;
        private RepositoryItemGlyphSkinnedTextEdit _textEdit;
        
        public ElementsTreeListView()
        {
            // Runs first because it creates _displayTitle and _textEdit, which the later lines
            // configure and would otherwise find null.
            InitializeComponent();

            _treeListhandler = new TreeListHandler(_tree);

            _tree.DefaultUi();
            _tree.OptionsBehavior.AllowRecursiveNodeChecking = true;
            _tree.OptionsBehavior.AllowExpandOnDblClick = true;
            _tree.OptionsView.ShowButtons = true;
            _tree.OptionsView.ShowColumns = false;
            _tree.GetNodeDisplayValue += _tree_GetNodeDisplayValue;
            _tree.SingleSelect().Readonly().CapitalizeColumnCaptions().AutoFit();
            _tree.IsHotTrackEnabled = true;
            _tree.StateImageList = Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection;
            _tree.GetStateImage += _tree_GetStateImage;
            _tree.CreateCustomNode += _tree_CreateCustomNode;
            _tree.KeepFocusedNode = true;
            _tree.AutoRestoreNodesState = AutoRestoreNodesState.FocusedNode | AutoRestoreNodesState.RestoreNodes | AutoRestoreNodesState.SelectedNode;

            // The tree gets no data in the constructor; it is only filled when a view model is
            // bound through these handlers.
            ViewModelBinding += TracksListView_ViewModelBinding;
            ViewModelUnbinding += TracksListView_ViewModelUnbinding;

            // Custom sort mode hands ordering to _tree_CompareNodeValues, and SortIndex 0 makes
            // this column the primary sort key.
            _displayTitle.SortOrder = SortOrder.Ascending;
            _displayTitle.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            _displayTitle.SortIndex = 0;

            _tree.CompareNodeValues += _tree_CompareNodeValues;
            _textEdit.HtmlImages = Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection;
            AutoExpand = true;
        }

        /// <summary>
        /// Orders by Priority, then by Title. Ascending example: priority 1 "Zone" before priority
        /// 2 "Alarm", and among priority 1, "Alarm" before "Zone". For descending, both keys flip
        /// together. Other columns keep the tree's own result.
        /// </summary>
        private void _tree_CompareNodeValues(object sender, DevExpress.XtraTreeList.CompareNodeValuesEventArgs e)
        {
            if (e.Column == _displayTitle)
            {
                // Every data record must be an Element. Any other type throws on the cast, and a
                // null record throws at Priority.
                var element1 = (Element) _tree.GetDataRecordByNode(e.Node1);
                var element2 = (Element) _tree.GetDataRecordByNode(e.Node2);
                if (element1.Priority == element2.Priority)
                {
                    var result = Garvanex.Controls.UiGlobals.Comparers.DefaultStringComparer.Compare(element1.Title, element2.Title);
                    e.Result = e.SortOrder == SortOrder.Ascending ? result : -result;
                }
                else
                {
                    // Only the sign is used, so priorities 1 and 5 give -1 just as 1 and 2 do.
                    // Equal priorities were handled above, so 0 never comes from this branch.
                    var result = element1.Priority < element2.Priority ? -1 : 1;
                    e.Result = e.SortOrder == SortOrder.Ascending ? result : -result;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        public GarvanexTreeList2 Tree => _tree;

        private void TracksListView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Only the handler is cleared here; the tree keeps the items source it was last given.
            _treeListhandler.DataSource = null;
        }

        private void _tree_CreateCustomNode(object sender, DevExpress.XtraTreeList.CreateCustomNodeEventArgs e)
        {
            // Every new node starts collapsed. Any expansion comes from AutoExpand, set at the end
            // of the constructor, or from the restored node state.
            var node = new ElementTreeListNode(e.NodeID, e.Owner) {Expanded = false};
            e.Node = node;
        }

        private sealed class ElementTreeListNode : TreeListNode
        {
            private readonly Element _tableItem;
            public ElementTreeListNode(int id, TreeListNodes owner)
                : base(id, owner)
            {
                // The record is read once when the node is created and kept in a readonly field,
                // so TableItem stays on that record.
                _tableItem = (Element)owner.TreeList.GetDataRecordByNode(this);
            }

            public Element TableItem => _tableItem; 
        }

        private void TracksListView_ViewModelBinding(object sender, EventArgs e)
        {
            IBaseGridViewModel vm = ViewModel;
            // The tree gets the ItemsSource before the handler gets the view model, so PushCurrent
            // runs against a tree that already holds the items.
            _tree.DataSource = vm.ItemsSource;
            _treeListhandler.DataSource = vm;
            _treeListhandler.PushCurrent();
        }

        #region Display
        /// <summary>
        /// Sets nothing, so every displayed value stays as the tree computed it from the Title
        /// field.
        /// </summary>
        private void _tree_GetNodeDisplayValue(object sender, DevExpress.XtraTreeList.GetNodeDisplayValueEventArgs e)
        {
        }

        private void _tree_GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
        {
            // Records that are not Elements keep the default image instead of throwing.
            var table = _tree.GetDataRecordByNode(e.Node) as Element;
            if (table == null) return;
            // The index is looked up in the same image store that the constructor assigns to
            // StateImageList, so it points into the list the tree draws from.
            e.NodeImageIndex = Garvanex.Controls.UiGlobals.ImageStore16.IndexOf(table.ImageType);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Designer components are released only on an explicit dispose; the base class then
        /// releases the rest, including on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs apply all of these settings
        /// as one batch; each pair must stay balanced.
        /// </summary>
        private void InitializeComponent()
        {
            _displayTitle = new GarvanexTreeListColumn();
            _textEdit = new RepositoryItemGlyphSkinnedTextEdit();
            ((ISupportInitialize)_tree).BeginInit();
            ((ISupportInitialize)_textEdit).BeginInit();
            SuspendLayout();
            // 
            // _tree
            // 
            _tree.Appearance.Empty.BackColor = Color.Transparent;
            _tree.Appearance.Empty.Options.UseBackColor = true;
            _tree.Appearance.FocusedRow.BackColor = Color.FromArgb(251, 253, 251);
            _tree.Appearance.FocusedRow.Options.UseBackColor = true;
            _tree.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            _tree.Appearance.HeaderPanel.ForeColor = Color.Gray;
            _tree.Appearance.HeaderPanel.Options.UseFont = true;
            _tree.Appearance.HeaderPanel.Options.UseForeColor = true;
            _tree.Appearance.HideSelectionRow.BackColor = Color.FromArgb(251, 253, 251);
            _tree.Appearance.HideSelectionRow.Options.UseBackColor = true;
            _tree.Appearance.Row.BackColor = Color.Transparent;
            _tree.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 10.5F);
            _tree.Appearance.Row.Options.UseBackColor = true;
            _tree.Appearance.Row.Options.UseFont = true;
            _tree.Appearance.SelectedRow.BackColor = Color.FromArgb(204, 236, 215);
            _tree.Appearance.SelectedRow.Options.UseBackColor = true;
            _tree.Columns.AddRange(new TreeListColumn[] { _displayTitle });
            _tree.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.False;
            _tree.OptionsBehavior.AutoPopulateColumns = false;
            _tree.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            _tree.OptionsBehavior.Editable = false;
            _tree.OptionsBehavior.EnableFiltering = true;
            _tree.OptionsBehavior.PopulateServiceColumns = true;
            _tree.OptionsBehavior.ReadOnly = true;
            _tree.OptionsCustomization.AllowBandMoving = false;
            _tree.OptionsCustomization.AllowColumnMoving = false;
            _tree.OptionsCustomization.AllowQuickHideColumns = false;
            _tree.OptionsCustomization.ShowBandsInCustomizationForm = false;
            _tree.OptionsFilter.AllowFilterEditor = false;
            _tree.OptionsFilter.ShowAllValuesInCheckedFilterPopup = false;
            _tree.OptionsLayout.AddNewColumns = false;
            _tree.OptionsMenu.EnableColumnMenu = false;
            _tree.OptionsMenu.EnableFooterMenu = false;
            _tree.OptionsMenu.ShowAutoFilterRowItem = false;
            _tree.OptionsNavigation.AutoMoveRowFocus = true;
            _tree.OptionsNavigation.UseTabKey = true;
            _tree.OptionsSelection.EnableAppearanceFocusedCell = false;
            _tree.OptionsView.AllowGlyphSkinning = true;
            _tree.OptionsView.AllowHtmlDrawHeaders = true;
            _tree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            _tree.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            _tree.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            _tree.OptionsView.ShowHorzLines = false;
            _tree.OptionsView.ShowIndicator = false;
            _tree.OptionsView.ShowVertLines = false;
            _tree.RepositoryItems.AddRange(new RepositoryItem[] { _textEdit });
            // 
            // _displayTitle
            // 
            _displayTitle.AppearanceHeader.Options.UseTextOptions = true;
            _displayTitle.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _displayTitle.Caption = "TITLE";
            _displayTitle.ColumnEdit = _textEdit;
            _displayTitle.FieldName = "Title";
            _displayTitle.Name = "_displayTitle";
            _displayTitle.OptionsFilter.AllowAutoFilter = false;
            _displayTitle.OptionsFilter.AllowFilter = false;
            _displayTitle.Visible = true;
            _displayTitle.VisibleIndex = 0;
            // 
            // _textEdit
            // 
            _textEdit.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            _textEdit.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            _textEdit.AutoHeight = false;
            _textEdit.IsInstantUpdate = false;
            _textEdit.Name = "_textEdit";
            // 
            // ElementsTreeListView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "ElementsTreeListView";
            ((ISupportInitialize)_tree).EndInit();
            ((ISupportInitialize)_textEdit).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}

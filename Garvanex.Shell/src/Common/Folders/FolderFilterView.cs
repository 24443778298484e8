/*
 * Shows a folder filter panel: a header with a "Folders" caption and a search box sits above a
 * tree list of folders. Text typed into the search control is passed on to the tree list's Search.
 * When a view model is bound, the tree list is given the view model's FolderItemsTable2. When it
 * is unbound, the control bindings are cleared. FolderItemsTable2 fills its items from the
 * session's folder cache plus one fixed "all folders" entry, keeps the selection across refreshes,
 * and marks exactly one row as the default folder through its IsDefault flag.
 */
using Garvanex.Infrastructure.Bindings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common.Folders
{
    public class FolderFilterView : GarvanexXtraView, ISearchable
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Gets its data when the view model binds and receives every search string from the search
        /// control.
        /// </summary>
        private FolderTreeListView _treeListView;
        private GarvanexPanel _headerPanel;
        private GarvanexLine _headerBottomLine;
        private GarvanexTableLayoutPanel _topTableLayout;
        private GarvanexTableLayoutPanel _innerTable;
        private GarvanexPanel _captionPanel;
        private GarvanexLabel _captionLabel;
        private GarvanexTableLayoutPanel _innerPanel;
        private Panel _controlPanel;
        private GarvanexSearchControl _searchControl;

        public FolderFilterView()
        {
            InitializeComponent();
            ViewModelType = typeof(FolderFilterViewModel);
            ViewModelBinding += FolderFilterView_ViewModelBinding;
            ViewModelUnbinding += FolderFilterView_ViewModelUnbinding;
            // Typed search text reaches the tree list only through this handler.
            _searchControl.SearchTextChanged += _search_SearchTextChanged;
        }

        public GarvanexSearchControl SearchControl => _searchControl;

        public void Search(string criteria)
        {
            _searchControl.SearchText = criteria;
        }

        private void _search_SearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            _treeListView.Search(e.SearchString);
        }

        private void FolderFilterView_ViewModelBinding(object sender, EventArgs e)
        {
            // This cast relies on ViewModelType being set to FolderFilterViewModel in the
            // constructor.
            FolderFilterViewModel vm = (FolderFilterViewModel)ViewModel;
            // The tree list shares the view model's table instance, so selection and
            // default-folder changes made on the table show up in the tree.
            _treeListView.ViewModel = vm.FolderItemsTable;
        }

        private void FolderFilterView_ViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
        }

        /// <summary>
        /// Follows the designer pattern: the components container is disposed only on an explicit
        /// Dispose, not from a finalizer.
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
        /// Layout is suspended on every container before it is configured and resumed at the end,
        /// so layout runs once. The tree list is added before the header, so the header is docked
        /// to the top first and the tree list fills the remaining height (319 - 51 = 268 in the
        /// designer size).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _treeListView = new FolderTreeListView();
            _headerPanel = new GarvanexPanel();
            _headerBottomLine = new GarvanexLine();
            _topTableLayout = new GarvanexTableLayoutPanel();
            _innerTable = new GarvanexTableLayoutPanel();
            _captionPanel = new GarvanexPanel();
            _captionLabel = new GarvanexLabel();
            _innerPanel = new GarvanexTableLayoutPanel();
            _searchControl = new GarvanexSearchControl();
            _controlPanel = new Panel();
            ((System.ComponentModel.ISupportInitialize)_headerPanel).BeginInit();
            _headerPanel.SuspendLayout();
            _topTableLayout.SuspendLayout();
            _innerTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_captionPanel).BeginInit();
            _captionPanel.SuspendLayout();
            _innerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties).BeginInit();
            SuspendLayout();
            // 
            // _treeListView
            // 
            _treeListView.Dock = DockStyle.Fill;
            _treeListView.Location = new Point(0, 51);
            _treeListView.Margin = new Padding(0);
            _treeListView.MultiSelect = true;
            _treeListView.Name = "_treeListView";
            _treeListView.Size = new Size(251, 268);
            _treeListView.TabIndex = 6;
            // 
            // _headerPanel
            // 
            _headerPanel.AutoSize = true;
            _headerPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _headerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _headerPanel.ContentImageOffset = new Point(0, 0);
            _headerPanel.Controls.Add(_headerBottomLine);
            _headerPanel.Controls.Add(_topTableLayout);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Location = new Point(0, 0);
            _headerPanel.Margin = new Padding(0);
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Size = new Size(251, 51);
            _headerPanel.TabIndex = 10;
            // 
            // _headerBottomLine
            // 
            _headerBottomLine.AutoSize = true;
            _headerBottomLine.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _headerBottomLine.Dock = DockStyle.Top;
            ((Garvanex.Controls.Shapes.Line)_headerBottomLine).LineWidth = 1;
            _headerBottomLine.Location = new Point(0, 50);
            _headerBottomLine.Margin = new Padding(0);
            _headerBottomLine.Name = "_headerBottomLine";
            ((Garvanex.Controls.Shapes.Line)_headerBottomLine).Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            _headerBottomLine.Size = new Size(251, 1);
            _headerBottomLine.TabIndex = 11;
            // 
            // _topTableLayout
            // 
            _topTableLayout.AutoSize = true;
            _topTableLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _topTableLayout.BackColor = Color.Transparent;
            _topTableLayout.ColumnCount = 2;
            _topTableLayout.ColumnStyles.Add(new ColumnStyle());
            _topTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _topTableLayout.Controls.Add(_innerTable, 0, 0);
            _topTableLayout.Controls.Add(_innerPanel, 1, 0);
            _topTableLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Header;
            _topTableLayout.Dock = DockStyle.Top;
            _topTableLayout.LineColor = Color.Empty;
            _topTableLayout.LineWidth = 0f;
            _topTableLayout.Location = new Point(0, 0);
            _topTableLayout.Margin = new Padding(0);
            _topTableLayout.Name = "_topTableLayout";
            _topTableLayout.Padding = new Padding(10);
            _topTableLayout.RowCount = 1;
            _topTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _topTableLayout.Size = new Size(251, 50);
            _topTableLayout.TabIndex = 10;
            // 
            // _innerTable
            // 
            _innerTable.AutoSize = true;
            _innerTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _innerTable.ColumnCount = 1;
            _innerTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _innerTable.Controls.Add(_captionPanel, 0, 1);
            _innerTable.Dock = DockStyle.Fill;
            _innerTable.LineColor = Color.Empty;
            _innerTable.LineWidth = 0f;
            _innerTable.Location = new Point(10, 10);
            _innerTable.Margin = new Padding(0);
            _innerTable.Name = "_innerTable";
            _innerTable.RowCount = 3;
            _innerTable.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            _innerTable.RowStyles.Add(new RowStyle());
            _innerTable.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            _innerTable.Size = new Size(49, 30);
            _innerTable.TabIndex = 7;
            // 
            // _captionPanel
            // 
            _captionPanel.AutoSize = true;
            _captionPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _captionPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _captionPanel.ContentImageOffset = new Point(0, 0);
            _captionPanel.Controls.Add(_captionLabel);
            _captionPanel.Location = new Point(0, 0);
            _captionPanel.Margin = new Padding(0);
            _captionPanel.Name = "_captionPanel";
            _captionPanel.Size = new Size(49, 30);
            _captionPanel.TabIndex = 17;
            // 
            // _captionLabel
            // 
            _captionLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            ((GarvanexControlProperties)_captionLabel.GarvanexControlProperties).ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Normal;
            _captionLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Title;
            _captionLabel.Dock = DockStyle.Fill;
            _captionLabel.Location = new Point(0, 0);
            _captionLabel.Margin = new Padding(0, 0, 4, 0);
            _captionLabel.MinimumSize = new Size(0, 30);
            _captionLabel.Name = "_captionLabel";
            _captionLabel.Size = new Size(49, 19);
            _captionLabel.TabIndex = 8;
            _captionLabel.Text = "Folders";
            // 
            // _innerPanel
            // 
            _innerPanel.AutoSize = true;
            _innerPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _innerPanel.ColumnCount = 2;
            _innerPanel.ColumnStyles.Add(new ColumnStyle());
            _innerPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _innerPanel.Controls.Add(_searchControl, 1, 0);
            _innerPanel.Controls.Add(_controlPanel, 0, 0);
            _innerPanel.Dock = DockStyle.Right;
            _innerPanel.LineColor = Color.Empty;
            _innerPanel.LineWidth = 0f;
            _innerPanel.Location = new Point(63, 10);
            _innerPanel.Margin = new Padding(4, 0, 0, 0);
            _innerPanel.Name = "_innerPanel";
            _innerPanel.RowCount = 1;
            _innerPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _innerPanel.Size = new Size(178, 30);
            _innerPanel.TabIndex = 18;
            // 
            // _searchControl
            // 
            ((GarvanexControlProperties)_searchControl.GarvanexControlProperties).ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Normal;
            _searchControl.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Search;
            _searchControl.Dock = DockStyle.Fill;
            _searchControl.Location = new Point(8, 0);
            _searchControl.Margin = new Padding(0);
            _searchControl.MinimumSize = new Size(0, 30);
            _searchControl.Name = "_searchControl";
            ((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties.AutoHeight = false;
            ((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties.Image = _searchControl.ImageSearch;
            ((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Right;
            ((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties.NullValuePrompt = "Search";
            ((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties.NullValuePromptShowForEmptyValue = true;
            _searchControl.SearchText = null;
            _searchControl.Size = new Size(170, 30);
            _searchControl.TabIndex = 7;
            // 
            // _controlPanel
            // 
            _controlPanel.AutoSize = true;
            _controlPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _controlPanel.Dock = DockStyle.Fill;
            _controlPanel.Location = new Point(0, 0);
            _controlPanel.Margin = new Padding(0);
            _controlPanel.MinimumSize = new Size(8, 0);
            _controlPanel.Name = "_controlPanel";
            _controlPanel.Size = new Size(8, 30);
            _controlPanel.TabIndex = 17;
            // 
            // FolderFilterView
            // 
            AutoScaleDimensions = new SizeF(5f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_treeListView);
            Controls.Add(_headerPanel);
            Margin = new Padding(2, 3, 2, 3);
            Name = "FolderFilterView";
            Size = new Size(251, 319);
            ((System.ComponentModel.ISupportInitialize)_headerPanel).EndInit();
            _headerPanel.ResumeLayout(false);
            _headerPanel.PerformLayout();
            _topTableLayout.ResumeLayout(false);
            _topTableLayout.PerformLayout();
            _innerTable.ResumeLayout(false);
            _innerTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_captionPanel).EndInit();
            _captionPanel.ResumeLayout(false);
            _captionPanel.PerformLayout();
            _innerPanel.ResumeLayout(false);
            _innerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)((Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl)_searchControl).Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    public class FolderFilterViewModel
    {
        /// <summary>
        /// Created once per view model, and never replaced after that.
        /// </summary>
        public FolderItemsTable2 FolderItemsTable { get; } = new FolderItemsTable2();
    }

    public class FolderItemsTable2 : FolderItemsTable
    {
        private int _defaultFolderId;
        /// <summary>
        /// One instance is kept for the table's lifetime so that Reset can put it back and
        /// SelectDefaultFolder can select it without looking it up.
        /// </summary>
        private readonly FolderTreeGridItem _allFoldersFolderTreeGridItem = new FolderTreeGridItem(-1, Resources.Folder_All_folders, ImageType.Folder, -1, true, true);

        public FolderItemsTable2()
        {
            // The handler is empty, so selection changes have no side effect here.
            SelectedItemsChanged += FolderItemsTable2_SelectedItemsChanged;
            // Keeps _items and the IsDefault flags in step with any change to the list.
            Items.ListChanged += Items_ListChanged;
        }

        [NotifyPropertyChanged(false)]
        public int DefaultFolderId
        {
            get => _defaultFolderId;
            set
            {
                // A negative or unknown id falls back to the first non-virtual item by
                // VisibleIndex, or to 0 when there is none.
                if (value < 0 || !_items.ContainsKey(value))
                {
                    // Example: value 99 is not in _items, and the non-virtual items are id 7
                    // (VisibleIndex 2) and id 4 (VisibleIndex 0), so the value becomes 4.
                    value = Items
                        .Where(x => !x.IsVirtual)
                        .OrderBy(x => x.VisibleIndex)
                        .FirstOrDefault()?.Id ?? 0;
                }
                // When the id is unchanged, nothing is refreshed and no event is raised.
                if (!SetField2(ref _defaultFolderId, value))
                    return;

                // The flags are updated before the event is raised, so handlers see the new
                // default row already marked.
                RefreshDefaultFolder();
                OnDefaultFolderIdChanged();
            }
        }

        public event EventHandler DefaultFolderIdChanged;

        /// <summary>
        /// Returns the selected folder ids, or null when nothing is selected or "all folders" is
        /// among the selection.
        /// </summary>
        public int[] GetSelectedFolders()
        {
            // The null-conditional operator covers a null result from GetSelectedItems. That case
            // returns null, the same as an empty selection.
            var ids = GetSelectedItems()?.Select(x => x.Id).ToArray();
            if (ids == null || ids.Length == 0)
                return null;
            
            // Any negative id means the "all folders" entry (id -1) is selected, so null is
            // returned even if real folders are selected alongside it.
            if(ids.Any(x => x < 0))
                return null;

            return ids;
        }

        public void Initialize()
        {
            UpdateFolders();
            // This always selects "all folders", so any selection kept by UpdateFolders is
            // replaced here.
            SelectDefaultFolder();
        }

        public void SelectDefaultFolder()
        {
            SetSelectedItems(new[] { _allFoldersFolderTreeGridItem });
        }

        public void UpdateFolders()
        {
            // The selection and default are read before Items.Reset because the reset replaces
            // every item with a new instance.
            var selectedItems = GetSelectedItems();
            int defaultFolderId = DefaultFolderId;

            var folders = Globals.CurrentSession.DataReader.GetCache<CentralServer.Folder>();
            // The "all folders" entry always comes first, followed by one new item per cached
            // folder.
            Items.Reset(new[] { _allFoldersFolderTreeGridItem }.Concat(folders.Values.Select(x => new FolderTreeGridItem(x, true))));

            var items = Items.ToDictionary(x => x.Id);
            List<FolderTreeGridItem> selectedFolders = new List<FolderTreeGridItem>();
            // Old selections are matched by Id to the new instances. Folders that no longer exist
            // are dropped.
            foreach (var item in selectedItems)
            {
                if (items.TryGetValue(item.Id, out var folder))
                {
                    selectedFolders.Add(folder);
                }
            }
            // If no selected folder survived the refresh, the selection falls back to "all
            // folders".
            if (selectedFolders.Count == 0)
            {
                selectedFolders.Add(_allFoldersFolderTreeGridItem);
            }
            // The old default is kept only if an item with that id still exists after the reset.
            // Otherwise a new default is picked by GetDefaultFolderId.
            if (Items.All(x => x.Id != defaultFolderId))
            {
                defaultFolderId = GetDefaultFolderId();
            }

            // The selection is restored before the default is assigned, and the default is
            // assigned last.
            SetSelectedItems(selectedFolders);
            // The setter checks the id again against _items, and it raises DefaultFolderIdChanged
            // only if the value differs.
            DefaultFolderId = defaultFolderId;
        }

        protected virtual void OnDefaultFolderIdChanged()
        {
            DefaultFolderIdChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnListItemUpdated(int index)
        {
            // Wraps the row index in event args for the base notification, which is used by
            // RefreshDefaultFolder to redraw single rows.
            OnListItemUpdated(new Garvanex.Views.Grids.ListItemUpdatedEventArgs(index));
        }

        private void FolderItemsTable2_SelectedItemsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Outside a search, visibility is left entirely to the base table.
        /// </summary>
        protected override bool GetIsItemVisible(FolderTreeGridItem item)
        {
            // While a search is active, virtual items are hidden.
            if(IsSearch && item.IsVirtual)
                return false;

            return base.GetIsItemVisible(item);
        }

        private int GetDefaultFolderId()
        {
            // Prefers the selected non-virtual item with the lowest VisibleIndex. If no such item
            // is selected, it uses the lowest-indexed non-virtual item in the whole list.
            var folder = GetSelectedItems().Where(x => !x.IsVirtual).OrderBy(x => x.VisibleIndex).FirstOrDefault()
               ?? Items.Where(x => !x.IsVirtual).OrderBy(x => x.VisibleIndex).FirstOrDefault();
            if (folder == null)
                return 0;

            return folder.Id;
        }

        /// <summary>
        /// Maps each id to its current item, for lookups by the DefaultFolderId setter and
        /// RefreshDefaultFolder.
        /// </summary>
        private Dictionary<int, FolderTreeGridItem> _items = new Dictionary<int, FolderTreeGridItem>();

        private void Items_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Rebuilt on every list change so that the DefaultFolderId setter checks ids against
            // the current items. ToDictionary throws on duplicate ids.
            _items = Items.ToDictionary(x => x.Id);
            RefreshDefaultFolder();
        }

        private void RefreshDefaultFolder()
        {
            var defaultFolderId = DefaultFolderId;
            _items.TryGetValue(defaultFolderId, out var item);

            // Only rows whose IsDefault flag actually flips raise an update, so typically only the
            // old and new default rows are redrawn.
            for (int i = 0; i < Items.Count; i++)
            {
                var folder = Items[i];
                // Example: with the default changing from 3 to 5, row 3 goes from true to false
                // and row 5 from false to true, so exactly two update notifications are raised.
                var isDefault = folder.Id == defaultFolderId;
                if (folder.IsDefault != isDefault)
                {
                    folder.IsDefault = isDefault;
                    OnListItemUpdated(i);
                }
            }
        }
    }
}

// Stand-in for the commercial DevExpress WinForms suite (DevExpress.XtraTreeList): a tree list shown on a
// WinForms TreeView. Nodes come from the data source (KeyFieldName/ParentFieldName give the hierarchy) or
// from AppendNode; a node's text is the display text of the visible columns; nodes are sorted and filtered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum FilterMode { Default, Standard, Smart, Extended, ParentBranch, EntireBranch, Matches }
    public enum NodeChangeTypeEnum { Add, Remove, Expanded, Collapsed, CheckedState, ImageIndex, StateImageIndex, User1 }

    public class TreeListOptionsBehavior
    {
        /// <summary>
        /// Cells are never edited in this stub, whatever Editable and ReadOnly say, because no
        /// in-place editor exists here; the DevExpress tree list opens an editor in a cell when
        /// Editable is true and ReadOnly is false.
        /// </summary>
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool EnableFiltering { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
        public bool PopulateServiceColumns { get; set; }
    }

    /// <summary>
    /// Only ShowButtons has any effect, through Changed and ApplyView. The other options are stored
    /// but never read, so there are no column headers, no indicator and no grid lines. DevExpress
    /// shows headers, the indicator and lines by default.
    /// </summary>
    public class TreeListOptionsView
    {
        internal Action Changed;
        bool _buttons = true;
        public bool ShowButtons { get => _buttons; set { _buttons = value; Changed?.Invoke(); } }
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public bool AllowGlyphSkinning { get; set; }
        public bool AllowHtmlDrawHeaders { get; set; }
        public DefaultBoolean ShowBandsMode { get; set; }
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsFilter
    {
        public FilterMode FilterMode { get; set; }
        public bool AllowFilterEditor { get; set; } = true;
        public bool ShowAllValuesInCheckedFilterPopup { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    public class TreeListOptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; }
        public DefaultBoolean CopyColumnHeaders { get; set; }
    }

    public class TreeListOptionsCustomization
    {
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool ShowBandsInCustomizationForm { get; set; } = true;
    }

    public class TreeListOptionsLayout { public bool AddNewColumns { get; set; } = true; }

    public class TreeListOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
        public bool UseTabKey { get; set; }
    }

    /// <summary>
    /// Only Row and SelectedRow are read. Row is applied only when the control is created or when
    /// ShowButtons changes, so later changes to it are not seen. DevExpress applies every
    /// appearance, and any change to it, when it repaints.
    /// </summary>
    public class TreeListAppearanceCollection
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object value1, object value2, TreeListColumn column, SortOrder sortOrder, int result)
        { Node1 = node1; Node2 = node2; NodeValue1 = value1; NodeValue2 = value2; Column = column; SortOrder = sortOrder; Result = result; }
        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public TreeListColumn Column { get; }
        public SortOrder SortOrder { get; }
        public int Result { get; set; }
    }
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

    public class CreateCustomNodeEventArgs : EventArgs
    {
        public CreateCustomNodeEventArgs(int nodeId, TreeListNodes owner, object tag) { NodeID = nodeId; Owner = owner; Tag = tag; }
        public int NodeID { get; }
        public TreeListNodes Owner { get; }
        public object Tag { get; }
        public TreeListNode Node { get; set; }
    }
    public delegate void CreateCustomNodeEventHandler(object sender, CreateCustomNodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Handled { get; set; }
    }
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node, int index) : base(node) { NodeImageIndex = index; }
        public int NodeImageIndex { get; set; }
    }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node) { ChangeType = changeType; }
        public NodeChangeTypeEnum ChangeType { get; }
    }
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, Point point) { Menu = menu; Point = point; }
        public TreeListMenu Menu { get; set; }
        public Point Point { get; }
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        public int Count => _nodes.Count;
        public TreeListNode this[int index] => _nodes[index];
        public bool Contains(TreeListNode node) => _nodes.Contains(node);
        internal void Set(IEnumerable<TreeListNode> nodes) { var list = nodes.ToList(); _nodes.Clear(); _nodes.AddRange(list); }
        internal void Toggle(TreeListNode node) { if (!_nodes.Remove(node)) _nodes.Add(node); }
        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeList : Control
    {
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true, BorderStyle = System.Windows.Forms.BorderStyle.None };
        object _dataSource;
        IList _list = new object[0];
        IBindingList _bindingList;
        TreeListNode _focused;
        object _stateImages;
        BorderStyles _borderStyle;
        int _updateCount, _syncing;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            OptionsView.Changed = ApplyView;
            View.AfterSelect += (s, e) => { if (_syncing == 0) OnNodeClicked(e.Node?.Tag as TreeListNode); };
            View.AfterExpand += (s, e) => OnExpandChanged(e.Node, true);
            View.AfterCollapse += (s, e) => OnExpandChanged(e.Node, false);
            View.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) View.SelectedNode = e.Node; };
            View.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ShowMenu(e.Location); };
            // The built-in copy runs first, so a KeyDown handler of the owner can put its own text on the clipboard.
            View.KeyDown += (s, e) => { if (e.Control && e.KeyCode == Keys.C && OptionsClipboard.AllowCopy != DefaultBoolean.False) CopyToClipboard(); OnKeyDown(e); };
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.Click += (s, e) => OnClick(e);
            Controls.Add(View);
            Size = new Size(200, 200);
        }

        public TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public string PreviewFieldName { get; set; } = "";
        public int RowHeight { get => View.ItemHeight; set { if (value > 0) View.ItemHeight = value; } }
        public BorderStyles BorderStyle
        {
            get => _borderStyle;
            set { _borderStyle = value; View.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public event CreateCustomNodeEventHandler CreateCustomNode;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetStateImageEventHandler GetStateImage;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event FilterNodeEventHandler FilterNode;
        public event NodeChangedEventHandler NodeChanged;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event EventHandler SelectionChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>The images of GetStateImage: an ImageCollection or an ImageList.</summary>
        public object StateImageList
        {
            get => _stateImages;
            set
            {
                _stateImages = value;
                if (value is ImageList list) View.ImageList = list;
                else if (value is ImageCollection images)
                {
                    var converted = new ImageList { ImageSize = images.ImageSize, ColorDepth = ColorDepth.Depth32Bit };
                    foreach (var image in images.Images) converted.Images.Add(image ?? new Bitmap(images.ImageSize.Width, images.ImageSize.Height));
                    View.ImageList = converted;
                }
                else View.ImageList = null;
                SyncView();
            }
        }

        public object DataSource { get => _dataSource; set { _dataSource = value; RefreshDataSource(); } }

        public TreeListNode FocusedNode
        {
            get => _focused;
            set
            {
                if (ReferenceEquals(_focused, value)) return;
                var old = _focused;
                _focused = value;
                // Focusing a node selects it alone, in multi-select mode too (a Ctrl+click adds to the selection).
                Selection.Set(value == null ? new TreeListNode[0] : new[] { value });
                if (value?.ViewNode != null) { _syncing++; try { View.SelectedNode = value.ViewNode; } finally { _syncing--; } }
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                PaintSelection();
            }
        }

        /// <summary>The data source row of a bound node, or the data given to AppendNode.</summary>
        public object GetDataRecordByNode(TreeListNode node) => node != null && node.Id >= 0 && node.Id < _list.Count ? _list[node.Id] : null;

        IEnumerable<TreeListNode> GetNodeList() => Nodes.SelectMany(n => n.SelfAndDescendants());
        public void BeginUpdate() => _updateCount++;
        public void EndUpdate() { if (_updateCount > 0 && --_updateCount == 0) SyncView(); }

        TreeListNode CreateNode(int id, TreeListNodes owner)
        {
            var e = new CreateCustomNodeEventArgs(id, owner, null);
            CreateCustomNode?.Invoke(this, e);
            return e.Node ?? new TreeListNode(id, owner);
        }

        /// <summary>Builds the nodes from the rows of the data source, keeping focus and expanded rows by key.</summary>
        public void RefreshDataSource()
        {
            var focusedRecord = GetDataRecordByNode(_focused);
            var expanded = new HashSet<object>(GetNodeList().Where(n => n.Expanded).Select(n => GetDataRecordByNode(n)).Where(r => r != null));
            Nodes.ClearNodes();
            _list = DataHelper.GetList(_dataSource);
            // The nodes follow the bound list: a changed row is redrawn, other changes rebuild the nodes.
            if (!ReferenceEquals(_list, _bindingList))
            {
                if (_bindingList != null) _bindingList.ListChanged -= ListChanged;
                _bindingList = _list as IBindingList;
                if (_bindingList != null) _bindingList.ListChanged += ListChanged;
            }
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && _list.Count > 0)
                foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(_list))
                    if (p.Name != KeyFieldName && p.Name != ParentFieldName) Columns.Add(new TreeListColumn { FieldName = p.Name, Caption = p.DisplayName, Visible = true });
            var sample = _list.Count > 0 ? _list[0] : null;
            bool hierarchical = sample != null && TypeDescriptor.GetProperties(sample).Find(KeyFieldName, false) != null
                && TypeDescriptor.GetProperties(sample).Find(ParentFieldName, false) != null;
            var byKey = new Dictionary<object, int>();
            if (hierarchical)
                for (int i = 0; i < _list.Count; i++) { var k = DataHelper.GetValue(_list[i], KeyFieldName); if (k != null && !byKey.ContainsKey(k)) byKey[k] = i; }
            var created = new TreeListNode[_list.Count];
            TreeListNode Build(int i, HashSet<int> path)
            {
                if (created[i] != null) return created[i];
                TreeListNodes owner = Nodes;
                if (hierarchical)
                {
                    var parentKey = DataHelper.GetValue(_list[i], ParentFieldName);
                    if (parentKey != null && byKey.TryGetValue(parentKey, out int p) && p != i && path.Add(i))
                        owner = Build(p, path).Nodes;
                }
                var node = CreateNode(i, owner);
                owner.AddNode(node);
                created[i] = node;
                if (expanded.Contains(_list[i])) node.Expanded = true;
                NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.Add));
                return node;
            }
            for (int i = 0; i < _list.Count; i++) Build(i, new HashSet<int>());
            _focused = null;
            FocusedNode = GetNodeList().FirstOrDefault(n => focusedRecord != null && ReferenceEquals(GetDataRecordByNode(n), focusedRecord)) ?? Nodes.FirstOrDefault();
            if (OptionsBehavior.EnableFiltering) FilterNodes(); else SyncView();
        }

        void ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) RefreshDataSource();
            else if (_updateCount == 0) foreach (var n in GetNodeList()) if (n.Id == e.NewIndex && n.ViewNode != null) n.ViewNode.Text = GetNodeText(n);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _bindingList != null) _bindingList.ListChanged -= ListChanged;
            base.Dispose(disposing);
        }

        /// <summary>Sets each node's Visible through FilterNode handlers, parents before their children.</summary>
        public void FilterNodes()
        {
            foreach (var node in GetNodeList())
            {
                var e = new FilterNodeEventArgs(node);
                FilterNode?.Invoke(this, e);
                // A node whose handler leaves Handled false is simply shown here, so no column
                // filter ever hides it. DevExpress applies its own filter criteria to such a node.
                if (!e.Handled) node.Visible = true;
            }
            SyncView();
        }

        IEnumerable<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        internal string GetNodeText(TreeListNode node)
        {
            var parts = new List<string>();
            foreach (var c in VisibleColumns)
            {
                var e = new GetNodeDisplayValueEventArgs(node, c, node.GetValue(c));
                GetNodeDisplayValue?.Invoke(this, e);
                var text = c.ColumnEdit != null ? c.ColumnEdit.GetDisplayText(e.Value) : Convert.ToString(e.Value);
                parts.Add(text != null && text.Contains("<") ? Html.ToPlainText(text) : text);
            }
            return string.Join("    ", parts);
        }

        int CompareNodes(TreeListNode a, TreeListNode b, List<TreeListColumn> sorts)
        {
            foreach (var c in sorts)
            {
                object va = a.GetValue(c), vb = b.GetValue(c);
                int r = DataHelper.Compare(va, vb);
                if (c.SortOrder == SortOrder.Descending) r = -r;
                if (c.SortMode == ColumnSortMode.Custom && CompareNodeValues != null)
                {
                    var e = new CompareNodeValuesEventArgs(a, b, va, vb, c, c.SortOrder, r);
                    CompareNodeValues(this, e);
                    r = e.Result;
                }
                if (r != 0) return r;
            }
            return 0;
        }

        /// <summary>Shows the visible nodes, sorted, in the TreeView.</summary>
        internal void SyncView()
        {
            if (_updateCount > 0) return;
            _syncing++;
            View.BeginUpdate();
            try
            {
                View.Nodes.Clear();
                var sorts = Columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList();
                void Add(TreeNodeCollection target, IEnumerable<TreeListNode> nodes)
                {
                    var list = nodes.Where(n => n.Visible).ToList();
                    if (sorts.Count > 0)
                        list = list.Select((n, i) => (n, i)).OrderBy(x => x, Comparer<(TreeListNode n, int i)>.Create((x, y) => { int r = CompareNodes(x.n, y.n, sorts); return r != 0 ? r : x.i.CompareTo(y.i); })).Select(x => x.n).ToList();
                    foreach (var node in list)
                    {
                        var viewNode = new TreeNode(GetNodeText(node)) { Tag = node };
                        var image = new GetStateImageEventArgs(node, -1);
                        GetStateImage?.Invoke(this, image);
                        // The state image becomes the TreeView node's only image. DevExpress draws
                        // a state image in its own slot beside the node's select image.
                        if (image.NodeImageIndex >= 0) { viewNode.ImageIndex = image.NodeImageIndex; viewNode.SelectedImageIndex = image.NodeImageIndex; }
                        node.ViewNode = viewNode;
                        target.Add(viewNode);
                        Add(viewNode.Nodes, node.Nodes);
                        if (node.Expanded) viewNode.Expand();
                    }
                }
                Add(View.Nodes, Nodes);
                if (_focused?.ViewNode != null && _focused.ViewNode.TreeView != null) View.SelectedNode = _focused.ViewNode;
            }
            finally { View.EndUpdate(); _syncing--; }
            PaintSelection();
        }

        void ApplyView()
        {
            View.ShowPlusMinus = OptionsView.ShowButtons;
            if (Appearance.Row.Options.UseBackColor) View.BackColor = Appearance.Row.BackColor;
            if (Appearance.Row.Options.UseForeColor) View.ForeColor = Appearance.Row.ForeColor;
            if (Appearance.Row.Options.UseFont && Appearance.Row.Font != null) View.Font = Appearance.Row.Font;
        }

        protected override void OnCreateControl() { base.OnCreateControl(); ApplyView(); }

        void PaintSelection()
        {
            if (!OptionsSelection.MultiSelect) return;
            var color = Appearance.SelectedRow.Options.UseBackColor ? Appearance.SelectedRow.BackColor : SystemColors.Highlight;
            foreach (var n in GetNodeList()) if (n.ViewNode != null) n.ViewNode.BackColor = Selection.Contains(n) ? color : Color.Empty;
        }

        void OnNodeClicked(TreeListNode node)
        {
            if (node == null) return;
            // Only Ctrl+click changes a multi-selection here; a Shift+click selects just the
            // clicked node. DevExpress also extends the selection over a range on Shift+click.
            if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0)
            {
                Selection.Toggle(node);
                var old = _focused;
                _focused = node;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                PaintSelection();
                return;
            }
            Selection.Set(new[] { node });
            if (ReferenceEquals(_focused, node)) { SelectionChanged?.Invoke(this, EventArgs.Empty); PaintSelection(); }
            else FocusedNode = node;
        }

        void OnExpandChanged(TreeNode viewNode, bool expanded)
        {
            if (_syncing > 0 || !(viewNode?.Tag is TreeListNode node)) return;
            node.SetExpanded(expanded);
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, expanded ? NodeChangeTypeEnum.Expanded : NodeChangeTypeEnum.Collapsed));
        }

        void ShowMenu(Point location)
        {
            var e = new PopupMenuShowingEventArgs(null, location);
            PopupMenuShowing?.Invoke(this, e);
            if (e.Menu != null && e.Menu.Items.Count > 0) e.Menu.ShowPopup(View, location);
        }

        /// <summary>Copies the selected nodes' text, one line each, with the column captions first when asked.</summary>
        void CopyToClipboard()
        {
            var lines = new List<string>();
            if (OptionsClipboard.CopyColumnHeaders == DefaultBoolean.True) lines.Add(string.Join("\t", VisibleColumns.Select(c => c.Caption)));
            lines.AddRange(Selection.Select(n => GetNodeText(n).Replace("    ", "\t")));
            if (lines.Count > 0) Clipboard.SetText(string.Join(Environment.NewLine, lines));
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        internal TreeListNodes(TreeList treeList, TreeListNode parent) { TreeList = treeList; ParentNode = parent; }
        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public int Count => _nodes.Count;
        public TreeListNode this[int index] => _nodes[index];
        internal void AddNode(TreeListNode node) => _nodes.Add(node);
        internal void ClearNodes() => _nodes.Clear();
        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeListNode
    {
        bool _expanded, _visible = true;
        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            Owner = owner;
            Nodes = new TreeListNodes(owner.TreeList, this);
        }
        public int Id { get; }
        public TreeListNodes Owner { get; }
        public TreeList TreeList => Owner.TreeList;
        public TreeListNode ParentNode => Owner.ParentNode;
        public TreeListNodes Nodes { get; }
        public TreeListNode RootNode => ParentNode?.RootNode ?? this;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public object Tag { get; set; }
        public bool Selected => TreeList.Selection.Contains(this);
        public bool Focused => ReferenceEquals(TreeList.FocusedNode, this);
        internal TreeNode ViewNode { get; set; }

        public bool Expanded
        {
            get => _expanded;
            set
            {
                _expanded = value;
                if (ViewNode == null) return;
                if (value) ViewNode.Expand(); else ViewNode.Collapse();
            }
        }
        internal void SetExpanded(bool value) => _expanded = value;

        /// <summary>
        /// Changing Visible is only shown at the next SyncView, for example through FilterNodes,
        /// EndUpdate or setting StateImageList. DevExpress hides or shows the node at once.
        /// </summary>
        public bool Visible { get => _visible; set => _visible = value; }

        public object GetValue(object column)
        {
            var field = column is TreeListColumn c ? c.FieldName : column as string;
            return DataHelper.GetValue(TreeList.GetDataRecordByNode(this), field);
        }

        public void SetValue(object column, object value)
        {
            var field = column is TreeListColumn c ? c.FieldName : column as string;
            if (DataHelper.SetValue(TreeList.GetDataRecordByNode(this), field, value) && ViewNode != null) ViewNode.Text = TreeList.GetNodeText(this);
        }

        internal IEnumerable<TreeListNode> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in Nodes) foreach (var n in child.SelfAndDescendants()) yield return n;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        bool _visible;
        int _visibleIndex = -1;
        public TreeList TreeList { get; internal set; }
        public string FieldName { get; set; } = "";
        public string Caption { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Width is never read: each node shows its visible columns as one line of text joined by
        /// four spaces. DevExpress draws them as cells of the set widths.
        /// </summary>
        public int Width { get; set; } = 75;
        /// <summary>
        /// Setting SortOrder, SortIndex or SortMode does not re-sort the nodes until the next
        /// SyncView. DevExpress re-sorts as soon as the sort settings change.
        /// </summary>
        public SortOrder SortOrder { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public int SortIndex { get; set; } = -1;
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public bool Visible { get => _visible; set { _visible = value; if (value && _visibleIndex < 0) _visibleIndex = TreeList?.Columns.Count(c => c.Visible && c != this) ?? 0; if (!value) _visibleIndex = -1; } }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; _visible = value >= 0; } }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList _treeList;
        internal TreeListColumnCollection(TreeList treeList) { _treeList = treeList; }
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, TreeListColumn item) { item.TreeList = _treeList; base.InsertItem(index, item); }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    public class TreeListMenu : DXPopupMenu
    {
        public TreeListMenu(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; }
    }
}

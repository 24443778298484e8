/*
 * Shows a NavigationItemsTable as a tree and sends every user action back to the table rather than
 * changing the tree itself. Selecting, pinning, folding a group, searching and dragging each
 * become a request to the table. The view changes only when the table raises Changed, which
 * rebuilds every node, or SelectionChanged, which moves the highlight. Clicks are cancelled in
 * OnBeforeSelect. A selection made by the code itself passes through because it runs with the
 * _updating flag set.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garvanex.Controls.NavBar.NavigationTree
{
    /// <summary>
    /// Shows a <see cref="NavigationItemsTable"/> as a tree: a search box on the root panel, then the pinned
    /// items and the groups with their items. A click selects an item, a double click on a group folds it,
    /// the context menu pins or unpins an item.
    /// </summary>
    public class NavigationTreeView : UserControl
    {
        private readonly Panel _rootPanel;
        private readonly TextBox _searchBox;
        private readonly TreeView _tree;
        private readonly ImageList _images;
        private NavigationItemsTable _viewModel;
        /// <summary>
        /// Set while the code clears, fills or selects nodes, so that OnBeforeSelect lets those
        /// changes through instead of cancelling them and sending them back to the table as user
        /// requests.
        /// </summary>
        private bool _updating;

        public NavigationTreeView()
        {
            // Each icon is stored under the name of its ImageType, and nodes use that same name as
            // ImageKey, so an item's icon is looked up by name rather than by index.
            _images = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            foreach (ImageType imageType in Enum.GetValues(typeof(ImageType)))
                _images.Images.Add(imageType.ToString(), UiGlobals.ImageStore16.GetImage(imageType));

            _searchBox = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };
            // Every keystroke sends the whole current text. Nothing is sent while no table is set.
            _searchBox.TextChanged += (s, e) => _viewModel?.RequestSearch(_searchBox.Text);

            // The extra 8 pixels match the 4-pixel padding above and below the search box.
            _rootPanel = new Panel { Dock = DockStyle.Top, Height = _searchBox.PreferredHeight + 8, Padding = new Padding(4) };
            _rootPanel.Controls.Add(_searchBox);

            _tree = new TreeView
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                HideSelection = false,
                FullRowSelect = true,
                ShowLines = false,
                ImageList = _images
            };
            _tree.BeforeSelect += OnBeforeSelect;
            _tree.NodeMouseDoubleClick += OnNodeDoubleClick;
            _tree.NodeMouseClick += OnNodeMouseClick;
            _tree.ItemDrag += (s, e) =>
            {
                // Only item nodes can be dragged, and only while AllowReorder is on; group nodes
                // and the pinned node never start a drag.
                if (_tree.AllowDrop && ((TreeNode)e.Item).Tag is INavBarItem)
                    _tree.DoDragDrop(e.Item, DragDropEffects.Move);
            };
            _tree.DragOver += (s, e) => e.Effect = GetDropTarget(e) != null ? DragDropEffects.Move : DragDropEffects.None;
            _tree.DragDrop += (s, e) =>
            {
                var target = GetDropTarget(e);
                // The node is not moved here; the table reorders its rows, and the tree rebuilds
                // when it raises Changed.
                if (target != null && e.Data.GetData(typeof(TreeNode)) is TreeNode node && node.Tag is INavBarItem item)
                    _viewModel?.RequestMove(item, target);
            };

            Controls.Add(_tree);
            // The panel is added after the tree so that, during docking, it takes its strip at the
            // top and the filled tree gets the space below it.
            Controls.Add(_rootPanel);
        }

        /// <summary>
        /// The table to show.
        /// </summary>
        public NavigationItemsTable ViewModel
        {
            get => _viewModel;
            set
            {
                // Unsubscribe from the previous table so that its changes no longer rebuild this
                // view.
                if (_viewModel != null)
                {
                    _viewModel.Changed -= OnTableChanged;
                    _viewModel.SelectionChanged -= OnSelectionChanged;
                }

                _viewModel = value;

                if (_viewModel != null)
                {
                    _viewModel.Changed += OnTableChanged;
                    _viewModel.SelectionChanged += OnSelectionChanged;
                }

                // Rebuild runs even when the value is null, which leaves the tree empty.
                Rebuild();
            }
        }

        /// <summary>
        /// Shows the panel with the search box above the tree.
        /// </summary>
        public bool IsRootPanelVisible
        {
            get => _rootPanel.Visible;
            set => _rootPanel.Visible = value;
        }

        /// <summary>
        /// Lets the user drag items to another place in their group.
        /// </summary>
        public bool AllowReorder
        {
            get => _tree.AllowDrop;
            set => _tree.AllowDrop = value;
        }

        internal TreeView Tree => _tree;

        private void OnTableChanged(object sender, EventArgs e) => Rebuild();

        private void OnSelectionChanged(object sender, EventArgs e) => SelectNode(_viewModel?.SelectedItem);

        private TreeNode CreateItemNode(INavBarItem item)
        {
            // Critical text wins over warning text. For example, an item "Orders" with critical
            // text "3 errors" is shown as "Orders (3 errors)".
            var notification = item.IsNotificationVisible ? item.Notification?.CriticalText ?? item.Notification?.WarningText : null;
            var text = string.IsNullOrEmpty(notification) ? item.Text : item.Text + " (" + notification + ")";
            var node = new TreeNode(text ?? string.Empty) { Tag = item, ImageKey = item.ImageType.ToString(), SelectedImageKey = item.ImageType.ToString() };

            // The colour is chosen in order: disabled first, then a visible critical notification,
            // then the item's own colour, where Color.Empty means no colour was set.
            if (!item.IsEnabled)
                node.ForeColor = UiGlobals.DisabledTextColor;
            else if (item.IsNotificationVisible && !string.IsNullOrEmpty(item.Notification?.CriticalText))
                node.ForeColor = Color.Firebrick;
            else if (item.ForeColor != Color.Empty)
                node.ForeColor = item.ForeColor;

            return node;
        }

        private void Rebuild()
        {
            _updating = true;
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();

                // Returning here still runs the finally block, so EndUpdate is called and
                // _updating is reset.
                if (_viewModel == null)
                    return;

                if (_viewModel.AllowPinned && _viewModel.PinnedItems.Count > 0)
                {
                    // This node's Tag is the list itself, not an item or a group, so it cannot be
                    // selected, folded or used as a drop target.
                    var pinnedNode = new TreeNode("\u2605") { Tag = _viewModel.PinnedItems };
                    foreach (var item in _viewModel.PinnedItems)
                        pinnedNode.Nodes.Add(CreateItemNode(item));
                    _tree.Nodes.Add(pinnedNode);
                    pinnedNode.Expand();
                }

                foreach (var row in _viewModel.Rows)
                {
                    var parent = _tree.Nodes;
                    // Rows without a group, or every row when UseTopLevelGroups is off, put their
                    // items directly at the root.
                    if (row.Group != null && _viewModel.UseTopLevelGroups)
                    {
                        var groupNode = new TreeNode(row.Group.Text ?? string.Empty)
                        {
                            Tag = row.Group,
                            ImageKey = row.Group.ImageType.ToString(),
                            SelectedImageKey = row.Group.ImageType.ToString()
                        };
                        _tree.Nodes.Add(groupNode);
                        parent = groupNode.Nodes;
                        foreach (var item in row.Items)
                            parent.Add(CreateItemNode(item));
                        if (!row.IsCollapsed)
                            groupNode.Expand();
                        continue;
                    }

                    foreach (var item in row.Items)
                        parent.Add(CreateItemNode(item));
                }
            }
            finally
            {
                _tree.EndUpdate();
                _updating = false;
            }

            // Clearing the nodes dropped the selection, so it is restored from the table once the
            // tree is rebuilt.
            SelectNode(_viewModel?.SelectedItem);
        }

        private void SelectNode(INavBarItem item)
        {
            _updating = true;
            try
            {
                // If the item is null or not shown, the tree ends up with no selected node.
                _tree.SelectedNode = item == null ? null : FindNode(_tree.Nodes, item);
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// This is a depth-first search by reference. An item that is both pinned and in its group
        /// is found under the pinned node first, because that node is added first.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, INavBarItem item)
        {
            foreach (TreeNode node in nodes)
            {
                if (ReferenceEquals(node.Tag, item))
                    return node;

                var child = FindNode(node.Nodes, item);
                if (child != null)
                    return child;
            }

            return null;
        }

        private void OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (_updating)
                return;

            // Group nodes, the pinned node and disabled items can never be selected.
            if (!(e.Node?.Tag is INavBarItem item) || !item.IsEnabled)
            {
                e.Cancel = true;
                return;
            }

            // An enabled item is also cancelled here. The table decides, and if it accepts, its
            // SelectionChanged calls SelectNode. Clicking the item that is already selected
            // changes nothing, because SetSelectedItem ignores the same reference.
            e.Cancel = true;
            _viewModel?.RequestSelect(item);
        }

        private INavBarItem GetDropTarget(DragEventArgs e)
        {
            if (!(e.Data.GetData(typeof(TreeNode)) is TreeNode dragged) || !(dragged.Tag is INavBarItem item))
                return null;

            var node = _tree.GetNodeAt(_tree.PointToClient(new Point(e.X, e.Y)));
            // A drop target must be a different item in the same group, compared by reference, so
            // items can only be reordered within their own group.
            return node?.Tag is INavBarItem target && !ReferenceEquals(target, item) && ReferenceEquals(target.Group, item.Group) ? target : null;
        }

        private void OnNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag is INavBarGroup group)
                _viewModel?.ToggleCollapsed(group);
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right || !(e.Node.Tag is INavBarItem item) || _viewModel == null || !_viewModel.AllowPinned)
                return;

            var isPinned = _viewModel.PinnedItems.Contains(item);
            var menu = new ContextMenuStrip();
            // Pin and unpin send the same request, and the table toggles the state.
            menu.Items.Add(isPinned ? "Unpin" : "Pin", null, (s, a) => _viewModel.RequestPin(item));
            menu.Show(_tree, e.Location);
        }
    }
}

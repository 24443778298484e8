/*
 * Shows the entries of a JsonTreeViewModel as a tree, where the designer links each row to its
 * parent through the Id and ParentId fields. When a view model is bound, the entries become the
 * tree's data source, the header text follows the view model's heading and the refresh button runs
 * its refresh command; unbinding undoes this. Search text from the header is parsed into
 * _searchStrings, and re-filtering the tree runs the node filter, which hides rows that don't
 * match. Ctrl+C and the context menu both call Copy, which puts the lines of the chosen entries on
 * the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.GlyphSkinnedTextEdit;
using Garvanex.Controls.Grids.CustomTreeList;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using static Garvanex.Infrastructure.Bindings.Commands.BindingOptions;

namespace Garvanex.Shell.Views.Common.JsonTree
{
    public partial class JsonTreeView : GarvanexXtraView, IDialogView
    {
        /// <summary>
        /// Parsed search terms shared between the search handler and the node filter; null means no
        /// search is active, so the filter leaves every node alone.
        /// </summary>
        private string[] _searchStrings;

        public JsonTreeView()
        {
            this.InitializeComponent();

            _treeList.MultiSelect().Readonly().CapitalizeColumnCaptions();
            Ui.ApplyUiStyle(this._treeList, Ui.ControlStyles.CompactTreeGridStyle);
            this._treeList.PopupMenuShowing += this.PopupMenuShowing;
            this._treeList.AutoRestoreNodesState = AutoRestoreNodesState.None;
            this._treeList.OptionsBehavior.KeepSelectedOnClick = false;

            ViewModelBinding += this.LogView_ViewModelBinding;
            ViewModelUnbinding += this.LogView_ViewModelUnbinding;

            this._treeList.Appearance.Row.TextOptions.VAlignment = VertAlignment.Center;
            this._treeList.Appearance.Row.Options.UseTextOptions = true;
            this._treeList.KeyDown += this._treeList_KeyDown;

            this._treeList.OptionsBehavior.EnableFiltering = true;
            this._treeList.FilterNode += this._tree_FilterNode;
            this._treeList.OptionsFilter.FilterMode = FilterMode.Extended;

            // Each change of the header's search text re-runs node filtering through
            // SearchControl_SearchTextChanged.
            this._header.SearchControl.SearchTextChanged += this.SearchControl_SearchTextChanged;

            this._textEdit.HtmlImages = UiGlobals.ImageStore16.ImageCollection;
        }

        /// <summary>
        /// Yields null when the bound view model does not implement IDialogViewModel.
        /// </summary>
        public IDialogViewModel DialogViewModel
        {
            get
            {
                return ViewModel as IDialogViewModel;
            }
        }

        public IButtonControl AcceptButton
        {
            get
            {
                return null;
            }
        }

        public IButtonControl CancelButton
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Leaves a node to the control's default filtering when it has no entry record or no
        /// search is active. Otherwise the node stays visible if its parent is visible or its Text
        /// passes GetIsVisibleAll for the search terms, so a child under a visible node is kept
        /// even when its own text doesn't match. Only a failing node is hidden, with Handled set so
        /// this decision is the one used.
        /// </summary>
        private void _tree_FilterNode(object sender, FilterNodeEventArgs e)
        {
            JsonTreeViewModel.Entry entry = ((JsonTreeViewModel.Entry)e.Node.TreeList.GetDataRecordByNode(e.Node));
            if (entry == null)
            {
                return;
            }

            var searchStrings = _searchStrings;
            if (searchStrings == null)
            {
                return;
            }

            if ((e.Node.ParentNode?.Visible ?? false)
                || SearchHelpers.GetIsVisibleAll(
                    new List<string>
                    {
                        e.Node.GetValue("Text") as string
                    },
                    searchStrings))
            {
                return;
            }

            e.Node.Visible = false;
            e.Handled = true;
        }

        private void _treeList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.C))
            {
                this.Copy();
            }
        }

        /// <summary>
        /// Does nothing unless the view model is a JsonTreeViewModel. With no selection, it copies
        /// one line per top-level node, taken from that entry's GetLine.
        /// </summary>
        private void Copy()
        {
            if (!(ViewModel is JsonTreeViewModel vm))
            {
                return;
            }

            IEnumerable<string> me;

            if (_treeList.Selection.Count == 0)
            {
                me = _treeList.Nodes
                    .Select(x => x.RootNode)
                    .Distinct()
                    .Select(x => ((JsonTreeViewModel.Entry)_treeList.GetDataRecordByNode(x)).GetLine());
            }
            else
            {
                // Keeps only selected entries that have no selected ancestor, so a subtree is
                // copied once through its top entry. For example, if ids 2 and 5 are selected and
                // 5's parent is 3, whose parent is 2, the walk from 5 finds 3 unselected, looks 3
                // up, then finds parent 2 selected, so only 2 is copied.
                List<JsonTreeViewModel.Entry> entries = _treeList.Selection.OfType<TreeListNode>().Select(x => (JsonTreeViewModel.Entry)_treeList.GetDataRecordByNode(x)).ToList();
                HashSet<int> selectedIds = new HashSet<int>(entries.Select(x => x.Id));
                // ToDictionary requires every Id in Entries to be unique, otherwise it throws.
                SortedDictionary<int, JsonTreeViewModel.Entry> byId = new SortedDictionary<int, JsonTreeViewModel.Entry>(vm.Entries.ToDictionary(x => x.Id));
                List<JsonTreeViewModel.Entry> notNested = new List<JsonTreeViewModel.Entry>();

                foreach (JsonTreeViewModel.Entry entry in entries)
                {
                    bool isNested = false;
                    JsonTreeViewModel.Entry e0 = entry;
                    while (true)
                    {
                        if (selectedIds.Contains(e0.ParentId))
                        {
                            isNested = true;
                            break;
                        }
                        else
                        {
                            // The walk stops at the first ParentId that has no entry, which is
                            // where a root is reached.
                            if (!byId.TryGetValue(e0.ParentId, out e0))
                            {
                                break;
                            }
                        }
                    }

                    if (!isNested)
                    {
                        notNested.Add(entry);
                    }
                }

                me = notNested.Select(x => x.GetLine());
            }

            // Lines are joined in the order the entries were collected, each on its own line.
            Clipboard.SetText(string.Join(Environment.NewLine, me));
        }

        /// <summary>
        /// Binds nothing when the view model is not a JsonTreeViewModel.
        /// </summary>
        private void LogView_ViewModelBinding(object sender, EventArgs e)
        {
            JsonTreeViewModel vm = this.ViewModel as JsonTreeViewModel;
            if (vm == null)
            {
                return;
            }

            this.ControlBindings.AddOneWayBinding(this._header, x => x.Text, vm, x => x.Heading);

            this._treeList.DataSource = vm.Entries;

            this.ControlBindings.AddCommandBinding(this._refresh, vm, x => x.RefreshCommand, OkOnlyWhenValid, AllowInReadOnlyMode);
        }

        /// <summary>
        /// Detaches the entries before removing the header and command bindings made at bind time.
        /// </summary>
        private void LogView_ViewModelUnbinding(object sender, EventArgs e)
        {
            this._treeList.DataSource = null;
            this.ControlBindings.Clear();
        }

        /// <summary>
        /// Replaces the menu on every showing with a new one that holds only a Copy item, which
        /// runs the same Copy as Ctrl+C.
        /// </summary>
        private void PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GarvanexTreeList2 treeView = (GarvanexTreeList2)sender;
            e.Menu = new TreeListMenu(treeView);

            e.Menu.Items.Add(new DXMenuItem("Copy", (s, ea) => { this.Copy(); }));
        }

        private void SearchControl_SearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            // A null search string leaves _searchStrings null, so re-filtering shows every node
            // again.
            _searchStrings = e.SearchString?.ParseSearchText();
            this._treeList.FilterNodes();
        }
    }
}

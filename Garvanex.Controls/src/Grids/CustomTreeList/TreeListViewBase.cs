using System;
using System.ComponentModel;
using System.Linq;
using Garvanex.Controls.Controls;
using Garvanex.Views.Grids;
using DevExpress.XtraTreeList;

namespace Garvanex.Controls.Grids.CustomTreeList
{
    /// <summary>
    /// Base of views showing a grid view model as a tree.
    /// </summary>
    public class TreeListViewBase : GarvanexXtraView
    {
        /// <summary>
        /// The tree the view shows its items in (filling the view); derived views set up its columns.
        /// </summary>
        protected readonly GarvanexTreeList2 _tree;

        public TreeListViewBase()
        {
            _tree = new GarvanexTreeList2 { Dock = System.Windows.Forms.DockStyle.Fill, Name = "_tree" };
            Controls.Add(_tree);
        }

        /// <summary>
        /// A view that brings its own tree shows that one in place of <see cref="_tree"/>.
        /// </summary>
        protected override void OnControlAdded(System.Windows.Forms.ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is TreeList && !ReferenceEquals(e.Control, _tree) && Controls.Contains(_tree))
                Controls.Remove(_tree);
        }

        /// <summary>
        /// Expands every node once the data is shown.
        /// </summary>
        public bool AutoExpand { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new IBaseGridViewModel ViewModel
        {
            get => (IBaseGridViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            foreach (var tree in FindTrees(this))
            {
                tree.FilterNode -= Tree_FilterNode;
                tree.FilterNode += Tree_FilterNode;
                tree.OptionsBehavior.EnableFiltering = true;
                tree.FilterNodes();
            }

            if (!AutoExpand)
                return;

            foreach (var tree in FindTrees(this))
                ExpandAll(tree.Nodes);
        }

        /// <summary>
        /// The tree shows the rows the view model shows (a search hides the others) and the parents of those rows.
        /// </summary>
        private void Tree_FilterNode(object sender, FilterNodeEventArgs e)
        {
            var model = ViewModel;
            if (model == null)
                return;

            bool IsShown(DevExpress.XtraTreeList.Nodes.TreeListNode node) => model.GetIsItemVisible(node.Id) || node.Nodes.Any(IsShown);
            e.Node.Visible = IsShown(e.Node);
            e.Handled = true;
        }

        private static System.Collections.Generic.IEnumerable<TreeList> FindTrees(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control control in parent.Controls)
            {
                if (control is TreeList tree)
                    yield return tree;
                else
                    foreach (var child in FindTrees(control))
                        yield return child;
            }
        }

        private static void ExpandAll(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                node.Expanded = true;
                ExpandAll(node.Nodes);
            }
        }
    }
}

/*
 * Keeps a DevExpress tree's focused node and a view model's ICurrent.Current in step. A
 * PropertyChanged from the model calls PushCurrent, which searches the node tree for the current
 * record and focuses its node. FocusedNodeChanged from the tree calls PullCurrent, which writes
 * the focused node's record back to the model. A shared _updating flag stops each direction from
 * re-entering the other. Setting DataSource only moves the PropertyChanged subscription and does
 * not refresh the focus, so the tree shows the new model's item only after PushCurrent runs.
 */
using System.ComponentModel;
using DevExpress.XtraTreeList;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Controls.Grids.Helpers
{
    /// <summary>
    /// Keeps a tree's focused node and a view model's current item (<see cref="ICurrent"/>) in step.
    /// </summary>
    public class TreeListHandler
    {
        private readonly TreeList _treeList;
        private object _dataSource;
        private bool _updating;

        public TreeListHandler(TreeList treeList)
        {
            _treeList = treeList;
            _treeList.FocusedNodeChanged += (s, e) => PullCurrent();
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is INotifyPropertyChanged oldNotifier)
                    oldNotifier.PropertyChanged -= OnPropertyChanged;

                _dataSource = value;

                if (_dataSource is INotifyPropertyChanged notifier)
                    notifier.PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// Focuses the node of the view model's current item.
        /// </summary>
        public void PushCurrent()
        {
            if (_updating || !(_dataSource is ICurrent current))
                return;

            _updating = true;
            try
            {
                // The search starts from the root nodes; a null or unmatched record leaves the
                // focus unchanged.
                var node = FindNode(_treeList.Nodes, current.Current);
                if (node != null)
                    _treeList.FocusedNode = node;
            }
            finally
            {
                _updating = false;
            }
        }

        private void PullCurrent()
        {
            if (_updating || !(_dataSource is ICurrent current))
                return;

            _updating = true;
            try
            {
                // Writing Current raises PropertyChanged, which reaches PushCurrent and returns at
                // once because _updating is true.
                current.Current = _treeList.GetDataRecordByNode(_treeList.FocusedNode);
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Depth-first search in pre-order: each node is compared with Equals before its children,
        /// and the first match in that order wins, so a record found both under an earlier root and
        /// in a later branch resolves to the earlier one.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode FindNode(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, object record)
        {
            if (record == null)
                return null;

            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                if (Equals(_treeList.GetDataRecordByNode(node), record))
                    return node;

                var child = FindNode(node.Nodes, record);
                if (child != null)
                    return child;
            }

            return null;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means every property changed, so it also re-focuses.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(ICurrent.Current))
                PushCurrent();
        }
    }
}

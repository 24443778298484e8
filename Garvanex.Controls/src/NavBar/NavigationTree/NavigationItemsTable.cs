using System;
using System.Collections.Generic;

namespace Garvanex.Controls.NavBar.NavigationTree
{
    /// <summary>
    /// What a <see cref="NavigationTreeView"/> shows: the groups with their visible items in display order,
    /// the pinned items and the selection. The <see cref="NavigationTreeManager"/> fills it; the view
    /// reports clicks back through <see cref="RequestSelect"/>.
    /// </summary>
    public class NavigationItemsTable
    {
        private readonly List<Row> _rows = new List<Row>();

        public class Row
        {
            public INavBarGroup Group { get; set; }

            public List<INavBarItem> Items { get; } = new List<INavBarItem>();

            public bool IsCollapsed { get; set; }
        }

        /// <summary>
        /// Raised after the rows changed; the view rebuilds itself.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised after the selection changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the user picks an item in the view.
        /// </summary>
        internal event EventHandler<INavBarItem> SelectRequested;

        internal event EventHandler<INavBarItem> PinRequested;

        internal event EventHandler<INavBarGroup> CollapseToggled;

        internal event EventHandler<string> SearchRequested;

        internal event EventHandler<Tuple<INavBarItem, INavBarItem>> MoveRequested;

        public IReadOnlyList<Row> Rows => _rows;

        public List<INavBarItem> PinnedItems { get; } = new List<INavBarItem>();

        public bool AllowPinned { get; internal set; }

        public bool UseTopLevelGroups { get; internal set; } = true;

        public INavBarItem SelectedItem { get; private set; }

        internal void SetRows(IEnumerable<Row> rows, IEnumerable<INavBarItem> pinned)
        {
            _rows.Clear();
            _rows.AddRange(rows);
            PinnedItems.Clear();
            PinnedItems.AddRange(pinned);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void SetSelectedItem(INavBarItem item)
        {
            if (ReferenceEquals(SelectedItem, item))
                return;

            SelectedItem = item;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RequestSelect(INavBarItem item) => SelectRequested?.Invoke(this, item);

        public void RequestPin(INavBarItem item) => PinRequested?.Invoke(this, item);

        public void ToggleCollapsed(INavBarGroup group) => CollapseToggled?.Invoke(this, group);

        public void RequestSearch(string text) => SearchRequested?.Invoke(this, text);

        /// <summary>
        /// Asks to show item just before target.
        /// </summary>
        public void RequestMove(INavBarItem item, INavBarItem target) => MoveRequested?.Invoke(this, Tuple.Create(item, target));
    }
}

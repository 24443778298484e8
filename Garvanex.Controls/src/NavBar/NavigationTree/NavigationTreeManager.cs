/*
 * Manages a view's navigation items and groups. It filters, orders and groups the items into rows
 * for a NavigationItemsTable, which renders them and reports select, pin, collapse, search and
 * move actions back through events. Every change to the collections, to an element's properties,
 * to the layout settings or to the search text goes through Bind, which rebuilds all rows unless
 * binding is suspended. Pinned items, collapsed groups and item order are stored as strings so
 * they can be saved and restored. Selection goes through SelectedItem, where SelectedItemChanging
 * can cancel it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Garvanex.Controls.NavBar.NavigationTree
{
    /// <summary>
    /// Keeps the navigation groups and items of a view, shows them in a <see cref="NavigationTreeView"/>
    /// through its <see cref="NavigationItemsTable"/>, and owns the selection (<see cref="Value"/>).
    /// </summary>
    public class NavigationTreeManager : INavBarManager
    {
        private readonly NavigationItemsTable _table;
        /// <summary>
        /// Holds Key(item.Value) for each pinned item.
        /// </summary>
        private readonly HashSet<string> _pinned = new HashSet<string>();
        /// <summary>
        /// Collapsed groups are keyed by their Text, so two groups with the same text collapse
        /// together.
        /// </summary>
        private readonly HashSet<string> _collapsed = new HashSet<string>();
        /// <summary>
        /// Item keys in the order the user arranged; items missing from this list follow after them
        /// in collection order.
        /// </summary>
        private readonly List<string> _order = new List<string>();
        /// <summary>
        /// Nesting depth of SuspendBind; Bind does nothing while it is above zero.
        /// </summary>
        private int _suspendCount;
        private INavBarItem _selectedItem;
        /// <summary>
        /// Empty means no search filter is applied.
        /// </summary>
        private string[] _searchWords = new string[0];

        public NavigationTreeManager(NavigationTreeView view, NavigationItemsTable table)
        {
            View = view;
            _table = table;
            // These table events are how user actions reach the manager; each one ends in a
            // rebuild or a selection change.
            _table.SelectRequested += (s, item) => SelectedItem = item;
            _table.PinRequested += (s, item) => TogglePinned(item);
            _table.CollapseToggled += (s, group) => ToggleCollapsed(group);
            _table.SearchRequested += (s, text) => Search(text);
            _table.MoveRequested += (s, move) => Move(move.Item1, move.Item2);

            NavigationItems.CollectionChanged += OnItemsChanged;
            NavigationGroups.CollectionChanged += OnItemsChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the user changed the layout (pinned items, collapsed groups).
        /// </summary>
        public event EventHandler ConfigurationChanged;

        public event EventHandler<NavBarItemChangingEventArgs> SelectedItemChanging;

        public event EventHandler<NavBarItemSearchingEventArgs> ItemSearching;

        public NavigationTreeView View { get; }

        public ObservableCollection<INavBarItem> NavigationItems { get; } = new ObservableCollection<INavBarItem>();

        public ObservableCollection<INavBarGroup> NavigationGroups { get; } = new ObservableCollection<INavBarGroup>();

        /// <summary>
        /// Lets the user pin items; pinned items are shown first, in their own group.
        /// </summary>
        public bool AllowPinned
        {
            get => _table.AllowPinned;
            // Rebinds at once because the pinned list depends on this setting.
            set { _table.AllowPinned = value; Bind(); }
        }

        /// <summary>
        /// Shows the groups as top-level nodes; otherwise the items are listed without groups.
        /// </summary>
        public bool UseTopLevelGroups
        {
            get => _table.UseTopLevelGroups;
            set { _table.UseTopLevelGroups = value; Bind(); }
        }

        public INavBarItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Compared by reference, so a different item with an equal Value still counts as a
                // change.
                if (ReferenceEquals(_selectedItem, value))
                    return;

                var args = new NavBarItemChangingEventArgs(_selectedItem, value);
                SelectedItemChanging?.Invoke(this, args);
                if (args.Cancel)
                {
                    // A cancelled change marks the old item again in the table, so the table
                    // agrees with the unchanged selection.
                    _table.SetSelectedItem(_selectedItem);
                    return;
                }

                var oldValue = _selectedItem?.Value;
                _selectedItem = value;
                _table.SetSelectedItem(value);

                OnPropertyChanged(nameof(SelectedItem));
                // Value is raised only when the key changes; switching between two items that
                // share a Value raises SelectedItem alone.
                if (!Equals(oldValue, value?.Value))
                    OnPropertyChanged(nameof(Value));
            }
        }

        public object Value
        {
            get => _selectedItem?.Value;
            set
            {
                if (Equals(Value, value))
                    return;

                // Picks the first item with an equal Value, including hidden or disabled ones; no
                // match selects null.
                SelectedItem = value == null ? null : NavigationItems.FirstOrDefault(x => Equals(x.Value, value));
            }
        }

        /// <summary>
        /// Stops showing changes until <see cref="ResumeBind"/>, so many items can be added at once.
        /// </summary>
        public void SuspendBind()
        {
            // Calls nest: two SuspendBind calls need two ResumeBind calls before rows are rebuilt.
            _suspendCount++;
        }

        public void ResumeBind(bool rebind = true)
        {
            // Extra ResumeBind calls never push the count below zero.
            if (_suspendCount > 0)
                _suspendCount--;

            // With rebind false the rebuild is skipped and the table stays as last bound until the
            // next change.
            if (_suspendCount == 0 && rebind)
                Bind();
        }

        /// <summary>
        /// Selects the first enabled, visible item.
        /// </summary>
        public void SelectFirst()
        {
            // Only items in the table's current rows are considered, in their displayed order, so
            // invisible and filtered-out items are skipped; with no enabled item the selection
            // becomes null.
            SelectedItem = GetDisplayedItems().FirstOrDefault(x => x.IsEnabled);
        }

        public NavigationTreeConfiguration GetConfiguration()
        {
            // Returns copies, so changes to the returned lists do not affect the live layout.
            return new NavigationTreeConfiguration
            {
                PinnedItems = _pinned.ToList(),
                ItemOrder = _order.ToList(),
                CollapsedGroups = _collapsed.ToList()
            };
        }

        /// <summary>
        /// Applies a saved layout; null restores the default one.
        /// </summary>
        public void SetConfiguration(NavigationTreeConfiguration configuration)
        {
            _pinned.Clear();
            _collapsed.Clear();
            _order.Clear();

            if (configuration != null)
            {
                // Null lists count as empty. Duplicates merge in the sets but are kept in the
                // order list.
                _pinned.UnionWith(configuration.PinnedItems ?? new List<string>());
                _collapsed.UnionWith(configuration.CollapsedGroups ?? new List<string>());
                _order.AddRange(configuration.ItemOrder ?? new List<string>());
            }

            // Raises no ConfigurationChanged.
            Bind();
        }

        /// <summary>
        /// Filters the items by the words of the text; an item stays visible when its text holds every word,
        /// or when a handler of <see cref="ItemSearching"/> says so.
        /// </summary>
        public void Search(string text)
        {
            // Splits on spaces and tabs and drops empty entries: "  net  card" gives "net" and
            // "card", while null or blank text clears the filter.
            _searchWords = (text ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Bind();
        }

        /// <summary>
        /// Keys come from ToString, so different values with the same text share pin and order
        /// state; null maps to an empty key.
        /// </summary>
        private static string Key(object value) => value?.ToString() ?? string.Empty;

        private void TogglePinned(INavBarItem item)
        {
            if (!AllowPinned || item == null)
                return;

            var key = Key(item.Value);
            // Remove returns false when the key is absent, so a single call flips the pinned
            // state.
            if (!_pinned.Remove(key))
                _pinned.Add(key);

            Bind();
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows item just before target (same group) and remembers the order in the configuration.
        /// </summary>
        private void Move(INavBarItem item, INavBarItem target)
        {
            if (item == null || target == null || ReferenceEquals(item, target))
                return;

            // The new order is built from what is displayed now, so items that are hidden lose
            // their saved position. Example: displayed A, B, C, D and D moved onto B gives A, D,
            // B, C; a target that is not displayed puts the item last.
            var order = GetDisplayedItems().Select(i => Key(i.Value)).ToList();
            var key = Key(item.Value);
            order.Remove(key);
            var index = order.IndexOf(Key(target.Value));
            order.Insert(index < 0 ? order.Count : index, key);

            _order.Clear();
            _order.AddRange(order);
            Bind();
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ToggleCollapsed(INavBarGroup group)
        {
            var key = group?.Text ?? string.Empty;
            if (!_collapsed.Remove(key))
                _collapsed.Add(key);

            Bind();
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (INotifyPropertyChanged element in e.OldItems)
                    element.PropertyChanged -= OnElementPropertyChanged;

            if (e.NewItems != null)
                foreach (INotifyPropertyChanged element in e.NewItems)
                    element.PropertyChanged += OnElementPropertyChanged;

            // A Reset of the items, as raised by Clear, drops the selection; removing single items
            // leaves it as it is.
            if (e.Action == NotifyCollectionChangedAction.Reset && ReferenceEquals(sender, NavigationItems))
                SelectedItem = null;

            Bind();
        }

        private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any item or group rebuilds every row.
            Bind();
        }

        private bool IsShown(INavBarItem item)
        {
            if (!item.IsVisible)
                return false;

            if (_searchWords.Length == 0)
                return true;

            var text = item.Text ?? string.Empty;
            // Every word must occur in the text, ignoring case under the current culture: "net"
            // and "card" match "Network card" but not "Network".
            var isVisible = _searchWords.All(w => text.IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0);

            var args = new NavBarItemSearchingEventArgs(item, _searchWords, isVisible);
            // Handlers can override the result through args.IsVisible; items with IsVisible false
            // never reach this point.
            ItemSearching?.Invoke(this, args);
            return args.IsVisible;
        }

        private IEnumerable<INavBarItem> GetDisplayedItems()
        {
            return _table.Rows.SelectMany(r => r.Items);
        }

        private void Bind()
        {
            if (_suspendCount > 0)
                return;

            var shown = NavigationItems.Where(IsShown).ToList();
            // Items with a saved position come first in that order, and the rest keep their
            // collection order after them: with saved order C, A and items A, B, C the result is
            // C, A, B.
            var ordered = shown
                .Select((item, index) => new { item, index, order = _order.IndexOf(Key(item.Value)) })
                .OrderBy(x => x.order < 0 ? int.MaxValue : x.order)
                .ThenBy(x => x.index)
                .Select(x => x.item)
                .ToList();

            var rows = new List<NavigationItemsTable.Row>();
            if (UseTopLevelGroups)
            {
                // Groups appear in NavigationGroups order; invisible groups, and groups with no
                // shown items, get no row.
                foreach (var group in NavigationGroups.Where(g => g.IsVisible))
                {
                    // Items of a collapsed group are still added to its row; the collapsed state
                    // travels with the row.
                    var row = new NavigationItemsTable.Row { Group = group, IsCollapsed = _collapsed.Contains(group.Text ?? string.Empty) };
                    row.Items.AddRange(ordered.Where(i => ReferenceEquals(i.Group, group)));
                    if (row.Items.Count > 0)
                        rows.Add(row);
                }

                var ungrouped = new NavigationItemsTable.Row();
                // Items with no group, or with a group missing from NavigationGroups, go into one
                // final row without a group; items of a group that is listed but invisible end up
                // in no row.
                ungrouped.Items.AddRange(ordered.Where(i => i.Group == null || !NavigationGroups.Contains(i.Group)));
                if (ungrouped.Items.Count > 0)
                    rows.Add(ungrouped);
            }
            else
            {
                // Without top-level groups there is always exactly one row, even when it is empty.
                var row = new NavigationItemsTable.Row();
                row.Items.AddRange(ordered);
                rows.Add(row);
            }

            // Pinned items also stay in their normal rows, and the pinned list follows the
            // displayed order.
            var pinned = AllowPinned ? ordered.Where(i => _pinned.Contains(Key(i.Value))).ToList() : new List<INavBarItem>();

            _table.SetRows(rows, pinned);
            // The selection is marked again after each rebuild; a selected item that is no longer
            // shown stays the SelectedItem.
            _table.SetSelectedItem(_selectedItem);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

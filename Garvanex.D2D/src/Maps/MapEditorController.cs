/*
 * Adds selection and editing to map editor controllers. The selected items are kept in a list
 * whose first entry is the active item. Adding, toggling, clearing and selecting all end in
 * SyncSelection, which rewrites the status flags of every item so renderers see Active, Selected
 * or nothing. Mutating methods run under the controller lock and finish with RequestUpdate.
 * Removing items and Touch also raise events for listeners that track changes to the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps
{
    public abstract class MapEditorController<T> : Controller<T> where T : MapData
    {
        protected MapEditorController()
        {
        }
        public IList<MapItem> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }
        /// <summary>
        /// The first selected item is the active one; null is returned when nothing is selected.
        /// </summary>
        public MapItem GetActiveItem()
        {
            if (SelectedItems.Count != 0)
            {
                return SelectedItems[0];
            }
            return null;
        }
        public MapData GetData()
        {
            return (MapData)_data;
        }
        private readonly List<MapItem> _selectedItems = new List<MapItem>();

        public event EventHandler ItemsCollectionUpdated;

        public void RemoveSelectedItems()
        {
            using (Lock())
            {
                foreach (var item in this.SelectedItems)
                {
                    _data.Items.Remove(item);
                }

                SelectedItems.Clear();

                // ItemsCollectionUpdated fires before Touched, and both fire while the lock is
                // still held.
                OnItemsCollectionUpdated();

                OnTouched();

                RequestUpdate();
            }
        }

        public void Touch()
        {
            OnTouched();
        }

        public event EventHandler Touched;

        protected void AddRemoveSelection(MapItem item)
        {
            using (Lock())
            {
                if (item == null)
                {
                    return;
                }

                // A second call with the same item deselects it. A newly added item goes to the
                // end of the list, so it becomes active only if the selection was empty.
                if (SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                }
                else
                {
                    SelectedItems.Add(item);
                }

                this.SyncSelection();
                RequestUpdate();
            }
        }

        protected void ClearSelection()
        {
            using (Lock())
            {
                SelectedItems.Clear();

                SyncSelection();

                RequestUpdate();
            }
        }

        protected void MoveSelection(Vector delta)
        {
            using (Lock())
            {
                // The combined placement bounds of the selection, cut to the data bounds, are
                // passed to ConstrainDelta, which limits delta against the data bounds. Every
                // selected item then moves by the same delta, so their placement relative to each
                // other is kept.
                var bounds = SelectedItems.Select(x => x.GetPlacementBounds(_data)).ToList().Union();
                bounds.Intersect(_data.Bounds);

                HelpersD2D.ConstrainDelta(ref delta, bounds, _data.Bounds);
                foreach (var item in SelectedItems)
                {
                    item.Location += delta;
                }

                RequestUpdate();
            }
        }

        protected virtual void OnItemsCollectionUpdated()
        {
            if (this.ItemsCollectionUpdated != null)
            {
                this.ItemsCollectionUpdated(this, EventArgs.Empty);
            }
        }

        protected virtual void OnTouched()
        {
            if (this.Touched != null)
            {
                this.Touched(this, EventArgs.Empty);
            }
        }

        protected void SelectAll()
        {
            using (Lock())
            {
                foreach (var item in _data.GetAllItems().Where(item => item.IsSelectable && !SelectedItems.Contains(item)))
                {
                    SelectedItems.Add(item);
                }

                SyncSelection();
                RequestUpdate();
            }
        }

        protected void SelectItem(MapItem item)
        {
            using (Lock())
            {
                var existInSelectionIndex = SelectedItems.IndexOf(item);
                // The item is already active, so nothing changes and no redraw is requested.
                if (existInSelectionIndex == 0)
                {
                    return;
                }

                // A new item is appended and does not become active unless the selection was
                // empty. An item already selected further down moves to the front and becomes
                // active: [A, B, C] with SelectItem(C) becomes [C, A, B].
                if (existInSelectionIndex < 0)
                {
                    SelectedItems.Add(item);
                }
                else if (existInSelectionIndex > 0)
                {
                    SelectedItems.RemoveAt(existInSelectionIndex);
                    SelectedItems.Insert(0, item);
                }

                this.SyncSelection();
                RequestUpdate();
            }
        }

        /// <summary>
        /// Only selectable items are affected, and passing null clears MouseOver from all of them.
        /// It runs without the lock and does not request an update.
        /// </summary>
        protected void SetMouseOverItem(MapItem item)
        {
            foreach (var i in _data.GetAllItems().Where(x => x.IsSelectable))
            {
                if (!ReferenceEquals(i, item))
                {
                    i.Status &= ~ItemStatuses.MouseOver;
                }
                else
                {
                    i.Status |= ItemStatuses.MouseOver;
                }
            }
        }
        private void SyncSelection()
        {
            // All flags are reset here, including MouseOver set by SetMouseOverItem. Afterwards
            // the first selected item gets Active|Selected and the rest get Selected.
            foreach (var item in _data.GetAllItems())
            {
                item.Status = ItemStatuses.None;
            }

            if (SelectedItems.Count > 0)
            {
                SelectedItems[0].Status = ItemStatuses.Active | ItemStatuses.Selected;

                for (var i = 1; i < SelectedItems.Count; i++)
                {
                    SelectedItems[i].Status = ItemStatuses.Selected;
                }
            }
        }
    }
}

/*
 * Maintains a fixed set of eight direction filter options, each a DirectionItem with a constant
 * DirectionValue key and a DirectionSort rank from 1 to 8. The constructor builds the items and
 * hooks DirectionItemChecked to each one's checked event. Every IsCheckedDirection change, whether
 * from the view, RestoreDirectionItemFromPreset, ResetDirectionValue or UncheckedDirectionItem,
 * therefore flows back through that handler. The handler keeps ListMovingDirectionItem in step
 * with the checked items and raises OnHandleSetDirectionItem with the current selection as
 * FilterDataItem objects. SetDirectionParameter reads the same list to produce key strings, and
 * Dispose unhooks the handlers before disposing the items.
 */
using DraroDex.Plugins.OSS.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class DirectionSearchViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Backing fields for the eight options; AddHandleDirectionItem and
        /// RemoveHandleDirectionItem subscribe and unsubscribe through these fields rather than
        /// through the properties.
        /// </summary>
        private DirectionItem _LeftUpDirectionItem;
        private DirectionItem _LeftDirectionItem;
        private DirectionItem _LeftDownDirectionItem;

        private DirectionItem _UpDirectionItem;
        private DirectionItem _DownDirectionItem;

        private DirectionItem _RightUpDirectionItem;
        private DirectionItem _RightDirectionItem;
        private DirectionItem _RightDownDirectionItem;
        /// <summary>
        /// Raised after every handled check change with the checked items in DirectionSort order;
        /// the list is empty when nothing is checked.
        /// </summary>
        public event OnHandleSetDirectionItemEventHandler OnHandleSetDirectionItem;
        #region "Declaration"
        /// <summary>
        /// Each option property raises PropertyChanged on assignment; Dispose sets them to null,
        /// which a bound view also sees.
        /// </summary>
        public DirectionItem LeftUpDirectionItem
        {
            get
            {
                return _LeftUpDirectionItem;
            }

            set
            {
                _LeftUpDirectionItem = value;
                OnPropertyChanged("LeftUpDirectionItem");
            }
        }

        public DirectionItem LeftDirectionItem
        {
            get
            {
                return _LeftDirectionItem;
            }

            set
            {
                _LeftDirectionItem = value;
                OnPropertyChanged("LeftDirectionItem");
            }
        }

        public DirectionItem LeftDownDirectionItem
        {
            get
            {
                return _LeftDownDirectionItem;
            }

            set
            {
                _LeftDownDirectionItem = value;
                OnPropertyChanged("LeftDownDirectionItem");
            }
        }

        public DirectionItem UpDirectionItem
        {
            get
            {
                return _UpDirectionItem;
            }

            set
            {
                _UpDirectionItem = value;
                OnPropertyChanged("UpDirectionItem");
            }
        }

        public DirectionItem DownDirectionItem
        {
            get
            {
                return _DownDirectionItem;
            }

            set
            {
                _DownDirectionItem = value;
                OnPropertyChanged("DownDirectionItem");
            }
        }

        public DirectionItem RightUpDirectionItem
        {
            get
            {
                return _RightUpDirectionItem;
            }

            set
            {
                _RightUpDirectionItem = value;
                OnPropertyChanged("RightUpDirectionItem");
            }
        }

        public DirectionItem RightDirectionItem
        {
            get
            {
                return _RightDirectionItem;
            }

            set
            {
                _RightDirectionItem = value;
                OnPropertyChanged("RightDirectionItem");
            }
        }

        public DirectionItem RightDownDirectionItem
        {
            get
            {
                return _RightDownDirectionItem;
            }

            set
            {
                _RightDownDirectionItem = value;
                OnPropertyChanged("RightDownDirectionItem");
            }
        }

        /// <summary>
        /// Holds the currently checked items and is created lazily on the first check change. It
        /// stays null until then, and SetDirectionParameter reports that case as null. Items are
        /// appended when checked, so the list is in insertion order and readers sort by
        /// DirectionSort.
        /// </summary>
        public List<DirectionItem> ListMovingDirectionItem { get; set; }
        #endregion

        /// <summary>
        /// The DirectionValue strings set here are the keys matched by the switches in
        /// DirectionItemChecked and UpdateStatusDirectionItem, so a key changed here must change
        /// there too. DirectionText comes from resources and is for display only. Handlers are
        /// attached only after all eight items exist, because AddHandleDirectionItem dereferences
        /// every field.
        /// </summary>
        public DirectionSearchViewModel() : base()
        {
            _LeftUpDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.LeftUpDirectionValue,
                DirectionValue = "upper-left-corner",
                DirectionSort = 1
            };
            _LeftDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.LeftDirectionValue,
                DirectionValue = "middle-left",
                DirectionSort = 2

            };
            _LeftDownDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.LeftDownDirectionValue,
                DirectionValue = "lower-left-corner",
                DirectionSort = 3

            };
            _UpDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.UpDirectionValue,
                DirectionValue = "top-middle",
                DirectionSort = 4
            };
            _DownDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.DownDirectionValue,
                DirectionValue = "bottom-middle",
                DirectionSort = 5
            };
            _RightUpDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.RightUpDirectionValue,
                DirectionValue = "upper-right-corner",
                DirectionSort = 6
            };
            _RightDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.RightDirectionValue,
                DirectionValue = "middle-right",
                DirectionSort = 7
            };
            _RightDownDirectionItem = new DirectionItem
            {
                DirectionText = Properties.Resources.RightDownDirectionValue,
                DirectionValue = "lower-right-corner",
                DirectionSort = 8
            };
            AddHandleDirectionItem();
        }
        /// <summary>
        /// Appends one unselected FilterDataItem per option to the caller's collection in
        /// DirectionSort order 1 to 8. It uses DirectionValue as ValueText so
        /// UncheckedDirectionItem can map an entry back to its option. Existing entries are left in
        /// place, so a second call adds the eight entries again.
        /// </summary>
        public void InitializeFilterDataItem(ref ObservableCollection<FilterDataItem> filterDataItemList)
        {
            filterDataItemList.Add(new FilterDataItem() { DisplayText = LeftUpDirectionItem.DirectionText, ValueText = LeftUpDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = LeftDirectionItem.DirectionText, ValueText = LeftDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = LeftDownDirectionItem.DirectionText, ValueText = LeftDownDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = UpDirectionItem.DirectionText, ValueText = UpDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = DownDirectionItem.DirectionText, ValueText = DownDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = RightUpDirectionItem.DirectionText, ValueText = RightUpDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = RightDirectionItem.DirectionText, ValueText = RightDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
            filterDataItemList.Add(new FilterDataItem() {DisplayText = RightDownDirectionItem.DirectionText, ValueText = RightDownDirectionItem.DirectionValue, Selected = false, IsDirectionItem = true, ExcludeColorItem = false});
        }

        /// <summary>
        /// Attaches DirectionItemChecked to all eight items; called from the constructor and paired
        /// with RemoveHandleDirectionItem in Dispose.
        /// </summary>
        private void AddHandleDirectionItem()
        {
            _LeftUpDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _LeftDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _LeftDownDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);

            _UpDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _DownDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);

            _RightUpDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _RightDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _RightDownDirectionItem.OnHandleDirectionItemChecked += new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
        }

        /// <summary>
        /// A newly created delegate still removes the earlier subscription, because delegates
        /// compare equal when target and method match. Removing a handler that is not subscribed
        /// has no effect.
        /// </summary>
        private void RemoveHandleDirectionItem()
        {
            _LeftUpDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _LeftDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _LeftDownDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);

            _UpDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _DownDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);

            _RightUpDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _RightDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
            _RightDownDirectionItem.OnHandleDirectionItemChecked -= new DirectionItem.OnHandleDirectionItemCheckedEventHandler(DirectionItemChecked);
        }

        /// <summary>
        /// Receives the checked options as newly built FilterDataItem objects, not the
        /// DirectionItem instances themselves.
        /// </summary>
        public delegate void OnHandleSetDirectionItemEventHandler(List<FilterDataItem> listItemChanged);
        #region Direction Item

        /// <summary>
        /// Handles every checked-state change from the eight items. The event carries only the key,
        /// so the switch maps it back to the owning property. An unknown key changes nothing, but
        /// the list is still rebuilt and raised.
        /// </summary>
        private void DirectionItemChecked(string directionValue,bool state)
        {
            try
            {
                // Created here on first use so that UpdateSelectionDirectionItem and the loop
                // below find a list.
                if (ListMovingDirectionItem == null)
                {
                    ListMovingDirectionItem = new List<DirectionItem>();
                }

                switch (directionValue)
                {
                    case "upper-left-corner":
                        UpdateSelectionDirectionItem(LeftUpDirectionItem, state);
                        break;
                    case "middle-left":
                        UpdateSelectionDirectionItem(LeftDirectionItem, state);
                        break;
                    case "lower-left-corner":
                        UpdateSelectionDirectionItem(LeftDownDirectionItem, state);
                        break;
                    case "top-middle":
                        UpdateSelectionDirectionItem(UpDirectionItem, state);
                        break;
                    case "bottom-middle":
                        UpdateSelectionDirectionItem(DownDirectionItem, state);
                        break;
                    case "upper-right-corner":
                        UpdateSelectionDirectionItem(RightUpDirectionItem, state);
                        break;
                    case "middle-right":
                        UpdateSelectionDirectionItem(RightDirectionItem, state);
                        break;
                    case "lower-right-corner":
                        UpdateSelectionDirectionItem(RightDownDirectionItem, state);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name and swallowed. The selection below
                // is still rebuilt and raised, so listeners see the list as it now stands.
                Utilities.WriteLogException(ex.Message,MethodBase.GetCurrentMethod().Name);
            }
            // Example: checking top-middle (sort 4) and then upper-left-corner (sort 1) leaves the
            // list as top-middle, upper-left-corner, but the raised list is upper-left-corner,
            // top-middle. The IsCheckedDirection test skips any entry whose flag went off without
            // a removal, such as one unchecked while IsFlagNotRaiseChange was set.
            List<FilterDataItem> listValue = new List<FilterDataItem>();
            foreach (var item in ListMovingDirectionItem.OrderBy(a=> a.DirectionSort).ToList())
            {
                if (item.IsCheckedDirection)
                {
                    listValue.Add(new FilterDataItem() { 
                        DisplayText = item.DirectionText, 
                        ValueText = item.DirectionValue, 
                        IsDirectionItem = true
                    });
                }
            }
            OnHandleSetDirectionItem?.Invoke(listValue);
        }
        /// <summary>
        /// On check, the item is added only if no entry with the same DirectionValue exists, so
        /// repeated true assignments never duplicate an option. On uncheck, List.Remove matches by
        /// reference, since DirectionItem does not override Equals, and does nothing when the item
        /// is absent.
        /// </summary>
        private void UpdateSelectionDirectionItem(DirectionItem item, bool state)
        {
            if (state)
            {
                if (ListMovingDirectionItem.FirstOrDefault(a => a.DirectionValue.Equals(item.DirectionValue)) == null)
                {
                    ListMovingDirectionItem.Add(item);
                }
            }
            else
            {
                if (item != null)
                {
                    ListMovingDirectionItem.Remove(item);
                }
            }
        }

        /// <summary>
        /// Returns the checked keys in DirectionSort order. It returns null rather than an empty
        /// list when ListMovingDirectionItem was never created or is empty, so callers must handle
        /// null. Example: with lower-right-corner (8) and middle-left (2) checked, it returns
        /// middle-left, lower-right-corner.
        /// </summary>
        public List<string> SetDirectionParameter()
        {
            List<string> listValue = null;
            if (ListMovingDirectionItem != null && ListMovingDirectionItem.Count > 0)
            {
                listValue = new List<string>();
                foreach (var item in ListMovingDirectionItem.OrderBy(a => a.DirectionSort).ToList())
                {
                    if (item.IsCheckedDirection)
                    {
                        listValue.Add(item.DirectionValue);
                    }
                }
            }
            return listValue;

        }

        /// <summary>
        /// Clears every option first so the preset replaces the selection instead of merging into
        /// it, then checks each listed key. A null preset leaves everything unchecked, and unknown
        /// keys are ignored by UpdateStatusDirectionItem. Each assignment goes through the item's
        /// setter, so OnHandleSetDirectionItem fires once per option during the reset and once per
        /// restored key. The last call carries the full restored selection.
        /// </summary>
        public void RestoreDirectionItemFromPreset(List<string> directionTextPreset)
        {
            ResetDirectionValue();
            if (directionTextPreset == null)
                return;
            foreach (var item in directionTextPreset)
            {
                UpdateStatusDirectionItem(item, true);
            }
        }

        /// <summary>
        /// Sets one option's checked state by key. The setter then raises the item's event, which
        /// lands back in DirectionItemChecked and updates ListMovingDirectionItem.
        /// </summary>
        private void UpdateStatusDirectionItem(string item,bool status)
        {
            switch (item)
            {
                case "upper-left-corner":
                    LeftUpDirectionItem.IsCheckedDirection = status;
                    break;
                case "middle-left":
                    LeftDirectionItem.IsCheckedDirection = status;
                    break;
                case "lower-left-corner":
                    LeftDownDirectionItem.IsCheckedDirection = status;
                    break;
                case "top-middle":
                    UpDirectionItem.IsCheckedDirection = status;
                    break;
                case "bottom-middle":
                    DownDirectionItem.IsCheckedDirection = status;
                    break;
                case "upper-right-corner":
                    RightUpDirectionItem.IsCheckedDirection = status;
                    break;
                case "middle-right":
                    RightDirectionItem.IsCheckedDirection = status;
                    break;
                case "lower-right-corner":
                    RightDownDirectionItem.IsCheckedDirection = status;
                    break;
            }
        }
        /// <summary>
        /// Unchecks the option whose key equals the entry's ValueText, which matches entries built
        /// by InitializeFilterDataItem or DirectionItemChecked.
        /// </summary>
        public void UncheckedDirectionItem(FilterDataItem directionItem)
        {
            UpdateStatusDirectionItem(directionItem.ValueText, false);
        }
        /// <summary>
        /// Assigns false to all eight options even if they are already unchecked. Because the
        /// setter does no change check, each assignment raises the checked event, so
        /// OnHandleSetDirectionItem fires eight times. The last call carries an empty list unless
        /// IsFlagNotRaiseChange is set on some item.
        /// </summary>
        public void ResetDirectionValue()
        {
            LeftUpDirectionItem.IsCheckedDirection = false;
            LeftDirectionItem.IsCheckedDirection = false;
            LeftDownDirectionItem.IsCheckedDirection = false;
            UpDirectionItem.IsCheckedDirection = false;
            DownDirectionItem.IsCheckedDirection = false;
            RightUpDirectionItem.IsCheckedDirection = false;
            RightDirectionItem.IsCheckedDirection = false;
            RightDownDirectionItem.IsCheckedDirection = false;
        }
        private bool _DisposedValue;
        /// <summary>
        /// Unhooks the handlers first so items still held by a view cannot call back into this view
        /// model once it is torn down. It then disposes and nulls each option property, raising
        /// PropertyChanged for each.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    RemoveHandleDirectionItem();
                    if (LeftUpDirectionItem != null)
                    {
                        LeftUpDirectionItem.Dispose();
                        LeftUpDirectionItem = null;
                    }
                    if (LeftDirectionItem != null)
                    {
                        LeftDirectionItem.Dispose();
                        LeftDirectionItem = null;
                    }
                    if (LeftDownDirectionItem != null)
                    {
                        LeftDownDirectionItem.Dispose();
                        LeftDownDirectionItem = null;
                    }
                    if (UpDirectionItem != null)
                    {
                        UpDirectionItem.Dispose();
                        UpDirectionItem = null;
                    }
                    if (DownDirectionItem != null)
                    {
                        DownDirectionItem.Dispose();
                        DownDirectionItem = null;
                    }
                    if (RightUpDirectionItem != null)
                    {
                        RightUpDirectionItem.Dispose();
                        RightUpDirectionItem = null;
                    }
                    if (RightDirectionItem != null)
                    {
                        RightDirectionItem.Dispose();
                        RightDirectionItem = null;
                    }
                    if (RightDownDirectionItem != null)
                    {
                        RightDownDirectionItem.Dispose();
                        RightDownDirectionItem = null;
                    }
                    // Entries added through DirectionItemChecked come from the option properties
                    // disposed above. DirectionItem's _DisposedValue guard makes this second
                    // Dispose call on them do nothing.
                    if (ListMovingDirectionItem!= null)
                    {
                        foreach (var item in ListMovingDirectionItem)
                        {
                            item.Dispose();
                        }
                        ListMovingDirectionItem.Clear();
                        ListMovingDirectionItem = null;
                    }
                }
            }
            _DisposedValue = true;
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}

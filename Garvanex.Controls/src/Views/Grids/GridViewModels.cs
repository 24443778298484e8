using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Views.Grids
{
    /// <summary>
    /// A list view model shown by a grid or tree: its rows as a binding source, and a search.
    /// </summary>
    public interface IBaseGridViewModel : ISearchable
    {
        BindingSource ItemsSource { get; }

        /// <summary>
        /// Whether the row at the index of the items source is shown (the search and the model's own rules).
        /// </summary>
        bool GetIsItemVisible(int index);
    }

    /// <summary>
    /// List view model of a grid: the rows (<see cref="Items"/>), the current row and the selected rows,
    /// and a search text that hides rows not containing it.
    /// </summary>
    public class BaseGridViewModel<T> : ViewModel, IBaseGridViewModel, ICurrent, ISelectItems<T>
    {
        private T _current;
        private IList<T> _selectedItems = new List<T>();
        private string[] _searchWords = new string[0];
        private IList<Func<object, string>> _searchDelegates;

        public BaseGridViewModel(BindingList<T> items)
        {
            Items = items ?? new BindingList<T>();
            ItemsSource = new BindingSource(Items, null);
        }

        public event EventHandler SelectedItemsChanged;

        public event EventHandler CurrentChanged;

        /// <summary>
        /// Raised when a search starts, for the view to hand over the texts its columns show.
        /// </summary>
        public event EventHandler<SearchingEventArgs> Searching;

        /// <summary>
        /// The rows.
        /// </summary>
        public BindingList<T> Items { get; }

        /// <summary>
        /// The rows as the grid binds them.
        /// </summary>
        public BindingSource ItemsSource { get; }

        public virtual T Current
        {
            get => _current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_current, value))
                    return;

                _current = value;
                RaisePropertyChanged(nameof(Current));
                CurrentChanged?.Invoke(this, EventArgs.Empty);
                Update();
            }
        }

        object ICurrent.Current
        {
            get => Current;
            set => Current = value is T item ? item : default;
        }

        public IList<T> GetSelectedItems() => _selectedItems;

        public void SetSelectedItems(IList<T> items)
        {
            _selectedItems = items ?? new List<T>();
            SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
            Update();
        }

        IList ISelectItems.GetSelectedItems() => _selectedItems.ToList();

        void ISelectItems.SetSelectedItems(IList items) => SetSelectedItems(items?.OfType<T>().ToList());

        /// <summary>
        /// Hides the rows whose text does not contain every word of the criteria.
        /// </summary>
        public void Search(string criteria)
        {
            _searchWords = (criteria ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var e = new SearchingEventArgs();
            if (_searchWords.Length > 0)
                Searching?.Invoke(this, e);
            _searchDelegates = e.SearchDelegates;
            OnRefreshed();
            Update();
        }

        public bool GetIsItemVisible(int index) => GetIsItemVisible(Items[index]);

        /// <summary>
        /// Whether a row is shown: every search word is in the text of one of its searched columns (the texts the
        /// view handed over, or else the row's own text).
        /// </summary>
        protected virtual bool GetIsItemVisible(T item)
        {
            if (_searchWords.Length == 0)
                return true;

            var texts = _searchDelegates?.Count > 0 ? _searchDelegates.Select(x => x(item) ?? string.Empty).ToList() : new List<string> { item?.ToString() ?? string.Empty };
            return _searchWords.All(w => texts.Any(text => text.IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0));
        }

        /// <summary>
        /// Called after the rows or their visibility changed.
        /// </summary>
        protected virtual void OnRefreshed()
        {
            ItemsSource.ResetBindings(false);
        }

        // Added for the shell's folder tree (Garvanex.Shell FolderItemsTable2): whether a search is active, and
        // the notice that one row changed so its view redraws it.
        public bool IsSearch => _searchWords.Length > 0;

        public event EventHandler<ListItemUpdatedEventArgs> ListItemUpdated;

        protected virtual void OnListItemUpdated(ListItemUpdatedEventArgs e) => ListItemUpdated?.Invoke(this, e);
    }

    /// <summary>
    /// A grid view model whose rows validate themselves, whatever their type (wizards keep their grids by this).
    /// </summary>
    public interface IValidatableGridViewModel : IBaseGridViewModel
    {
        /// <summary>
        /// Whether every row is valid.
        /// </summary>
        bool IsValid { get; }
    }

    /// <summary>
    /// Grid view model over validated rows: valid when every row is valid.
    /// </summary>
    public class GridViewModel<T> : BaseGridViewModel<T>, IValidatableGridViewModel where T : IValidatableGridItem
    {
        public GridViewModel() : this(null)
        {
        }

        public GridViewModel(BindingList<T> items) : base(items)
        {
            Items.ListChanged += (s, e) =>
            {
                if (e.ListChangedType == ListChangedType.ItemChanged)
                    RaisePropertyChanged(nameof(IsValid));
            };
        }

        public bool IsValid => Items.All(x => x.IsValid);
    }
}

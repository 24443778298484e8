/*
 * Abstract view model for a grid of T items, with filters, free-text search, current item and
 * selection. Refresh flows RefreshAsync → RefreshDataAsync → subclass GetDataAsync → Items reset →
 * DoRefreshFilters → DataRefreshed event → notification update, with IsError recording failures
 * instead of throwing. Filter and search changes go through RefreshFilters, which hands
 * DoRefreshFilters to ScheduledAction.PostOnce. ProcessFilters sets each item's IsVisible in
 * place, and UpdateFiltersAsync then counts matches per filter in the background.
 * BeginUpdate/EndUpdate pairs nest through a shared counter, so only the outermost pair raises the
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;
using DevExpress.Utils.Menu;

namespace Garvanex.Shell.Views.TableViews
{
	/// <summary>
	/// Base implementation of a table view model.
	/// </summary>
	public abstract class BaseTableViewModel<T> : ChangeableViewModel, ITableViewModel, ICurrent, ISelectItems<T>, IBaseGridViewModel
		where T : class, ITableItem
	{
		#region Fields

		/// <summary>
		/// Its Text is rewritten by UpdateFiltersAsync with the number of visible items after each
		/// filter pass.
		/// </summary>
		private readonly UserAction _clearAllFiltersCommand;
		/// <summary>
		/// The base CanExecuteNavigateToItemCommand returns false, so this command stays disabled
		/// unless a subclass overrides it.
		/// </summary>
		private readonly HardCommand _itemDefaultCommand;
		private T _current;
		/// <summary>
		/// Read only by ProcessFilters and IsFiltered; SetSearchString can store it without
		/// triggering a refilter.
		/// </summary>
		private string _searchString;
		/// <summary>
		/// Nesting depth of OnBeginUpdate/OnEndUpdate; every OnBeginUpdate must be matched by one
		/// OnEndUpdate or EndUpdate is never raised.
		/// </summary>
		private int _updateCounter;

		/// <summary>
		/// When true, the refresh and filter paths print timestamped traces through Debug.Print.
		/// </summary>
		protected bool PrintDebug;
		/// <summary>
		/// Per-view registry; GetService forwards to it and ConfigureServices adds to it.
		/// </summary>
		protected readonly ServiceProvider ServiceProvider = new ServiceProvider();

		#endregion Fields

		#region Constructors

		protected BaseTableViewModel()
		{
			_itemDefaultCommand = new HardCommand(ExecuteNavigateToItemCommand, CanExecuteNavigateToItemCommand);
			
			
			_clearAllFiltersCommand = new UserAction(ExecuteClearAllFiltersCommand, CanExecuteClearAllFiltersCommand)
			{
				Text = Resources.TableViewModel_ClearAllFilters_Text
			};

			ClearSelectionCommand = new UserAction(ExecuteClearSelectionCommand, CanExecuteClearSelectionCommand)
			{
				Text = Resources.TableViewModel_ClearSelection_Text,
				ActionType = UserActionType.ClearSelection,
				IsDefault = true
			};

            // Hook events.
            Filters.CollectionChanged += FiltersCollectionChanged;
			// Any state change re-evaluates CanExecute on every table action through
			// UpdateActions.
			StateChanged += TableViewModel_Updating;
			SelectedItemsChanged += TableViewModel_SelectedItemsChanged;

            // The grid binds to this wrapper over Items, so resetting Items is what the grid sees.
            ItemsSource = new BindingSource(Items, null);
			// Starts with an empty path, so GetPath returns an empty list until a subclass
			// replaces Context.
			Context = new TableViewContext(new List<string>());
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Table actions.
		/// </summary>
		public ObservableCollection<UserAction> Actions { get; } = new NonResetableObservableCollection<UserAction>();

		/// <summary>
		/// Gets the command to clear all filters.
		/// </summary>
		public UiCommand ClearAllFiltersCommand => _clearAllFiltersCommand;

		/// <summary>
		/// Gets the current item.
		/// </summary>
		public T Current
		{
			get { return _current; }
			set
			{
				// Stops here when SetProperty reports no change, so reassigning the same item
				// raises nothing; otherwise Update and CurrentChanged run inside one update
				// bracket.
				if (!SetProperty(ref _current, value)) return;
				OnBeginUpdate();
				Update();
				OnCurrentChanged();
				OnEndUpdate();
			}
		}

		/// <summary>
		/// Table filters.
		/// </summary>
		public ObservableCollection<TableFilter<T>> Filters { get; } = new NonResetableObservableCollection<TableFilter<T>>();

		/// <summary>
		/// Gets whether the content of table is filtered.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public bool IsFiltered => string.IsNullOrWhiteSpace(_searchString) == false || Filters.Any(x => x.IsActivated);

		/// <summary>
		/// Gets the default command executed by double click or enter.
		/// </summary>
		public ICommand ItemDefaultCommand => _itemDefaultCommand;

		/// <summary>
		/// Gets the count of selected items.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public int SelectedCount => _selectedItems.Count;

		/// <summary>
		/// Gets the clear selection command.
		/// </summary>
		protected UserAction ClearSelectionCommand { get; }

        /// <summary>
        /// While false, RefreshAsync returns false at once without fetching.
        /// </summary>
        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty2<bool>(ref _isEnabled, value);
        }

        /// <summary>
        /// Set by RefreshDataAsync and SetData; DoUpdateNotification uses it to choose the error
        /// notification.
        /// </summary>
        public bool IsError { get; set; }

        [NotifyPropertyChanged(false)]
        public TimeSpan RefreshTime { get; private set; }

		/// <summary>
		/// Never null: SetSelectedItems replaces null with an empty array, which is also the start
		/// value.
		/// </summary>
		private IList<T> _selectedItems = Array.Empty<T>();

        [NotifyPropertyChanged(false)]
        public bool IsUpdating { get; private set; }

		/// <summary>
		/// Actual source for underlying grid.
		/// </summary>
		public BindingSource ItemsSource { get; }

		[NotifyPropertyChanged(false)]
		public bool IsSearch => IsFiltered;

		/// <summary>
		/// Gets a list of items.
		/// </summary>
		public BindingList<T> Items { get; } = new BindingList<T>();

		/// <summary>
		/// Indexes Items directly, so an index outside 0..Count-1 throws.
		/// </summary>
		public bool GetIsItemVisible(int index)
		{
			return Items[index].IsVisible;
		}
		#endregion Properties

		#region Events

		public event EventHandler Refreshed;
		public event EventHandler<ListItemUpdatedEventArgs> ListItemUpdated;
		public event EventHandler<SearchableEventArgs> Searching;

		#endregion Events

		#region ICurrent implementation

		/// <summary>
		/// Gets or sets the current item.
		/// </summary>
		object ICurrent.Current
		{
			get { return Current; }
			// A value that is not a T throws InvalidCastException; null passes through and clears
			// the current item.
			set { Current = (T)value; }
		}

		/// <summary>
		/// Occurs when current item has been changed.
		/// </summary>
		public event EventHandler CurrentChanged;

		#endregion ICurrent interface

		#region ISelectItems implementation

		void ISelectItems.SetSelectedItems(IList items)
		{
			// Uses the list as is when it is already IList<T>, otherwise casts each element into a
			// new array; null stays null and ends up as the empty selection.
			SetSelectedItems(items as IList<T> ?? items?.Cast<T>().ToArray());
		}

		IList ISelectItems.GetSelectedItems()
		{
			return (IList)GetSelectedItems();
		}

		public void SetSelectedItems(IList<T> items)
		{
			// Selection change is raised inside the update bracket, before Update, so handlers run
			// before EndUpdate fires.
			_selectedItems = items ?? Array.Empty<T>();

			OnBeginUpdate();
			OnSelectedItemsChanged();
			Update();
			OnEndUpdate();
		}

		/// <summary>
		/// Occurs when <see cref="T:Garvanex.Infrastructure.Bindings.ISelectItems" /> selected items have been modified.
		/// </summary>
		public event EventHandler SelectedItemsChanged;

		public IList<T> GetSelectedItems()
		{
			return _selectedItems;
		}

		

		#endregion ISelectItems implementation

		#region IBaseGridViewModel implementation

		/// <summary>
		/// Refreshes actual table item data.
		/// </summary>
		public async Task<bool> RefreshAsync( CancellationToken cancellationToken = default )
		{
            // A disabled view reports false, the same result as a failed fetch.
            if (!IsEnabled)
                return false;

			var sw = Stopwatch.StartNew();
			// The method returns to its caller at this await before setting IsUpdating or doing
			// any work.
			await Task.Yield();
			if (PrintDebug)
				Debug.Print("Refresh at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
            
			// IsUpdating is raised before the fetch and cleared in finally, so it is reset even
			// when the fetch path ends early.
			IsUpdating = true;
            Update();

			if (PrintDebug)
				Debug.Print("Refreshed at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

			try
			{
				await RefreshDataAsync(new GetDataOptions { IsAutoRefresh = false }, cancellationToken);

                if (PrintDebug)
					Debug.Print("Refreshed2 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

                // RefreshDataAsync catches every exception, cancellation included, and sets
                // IsError, so failure surfaces as false rather than as a thrown exception.
                return !IsError;
            }
			finally
			{
                IsUpdating = false;
				// Measured from method entry, so it includes the yield and the whole fetch.
				RefreshTime = sw.Elapsed;
				Update();

                if (PrintDebug)
					Debug.Print("Refreshed3 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
            }
		}

		/// <summary>
		/// Removes all items from the table.
		/// </summary>
		public void Reset()
		{
			Items.Clear();
		}

		/// <summary>
		/// Retrieves path to the item if it was found.
		/// </summary>
		/// <returns>Path of the context if available; otherwise an empty list.</returns>
		public virtual IList<string> GetPath()
		{
			// Falls back to a new empty list when Context has been set to null.
			return Context == null ? new List<string>() : Context.Path;
		}

		/// <summary>
		/// Gets or sets context (available only for tables with tree view).
		/// </summary>
		public TableViewContext Context { get; set; }

		/// <summary>
		/// Searches for a item that matches the conditions defined by <paramref name="criteria"/>.
		/// </summary>
		/// <param name="criteria">The criteria.</param>
		public void Search(string criteria)
		{
			SetSearchString(criteria, true);
		}

		/// <summary>
		/// Passing shouldRefresh false stores the text only; it takes effect on the next filter
		/// pass.
		/// </summary>
		public void SetSearchString(string search, bool shouldRefresh)
		{
			_searchString = search;
			if (shouldRefresh)
				RefreshFilters();
        }

        #endregion IBaseGridViewModel implementation

        #region INotificationViewModel implementation

        /// <summary>
        /// Gets the notification.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Notification Notification { get; protected set; }

		/// <summary>
		/// Gets whether the view supports notification.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public bool SupportsNotification { get; protected set; }

		#endregion INotificationViewModel implementation

		#region IServiceProvider implementation

		public object GetService(Type serviceType) => ServiceProvider.GetService(serviceType);

		#endregion IServiceProvider implementation
		
        public event EventHandler BeginUpdate;

        public virtual bool CanGetContextPopupMenu()
        {
            return false;
        }

        /// <summary>
        /// Registers the nav bar item for viewType into this view's provider when the main view
        /// model is available and has an entry for it; otherwise nothing is registered.
        /// </summary>
        public virtual void ConfigureServices(ViewType viewType, IServiceProvider appServiceProvider)
        {
            MainView.MainViewModel view = (MainView.MainViewModel)appServiceProvider.GetService(typeof(MainView.MainViewModel));
            if (view != null && view.NavBarItems.TryGetValue(viewType, out var navBarItem))
                ServiceProvider.RegisterService(navBarItem);
        }

        public event EventHandler<DataRefreshEventArgs> DataRefreshed;
        public event EventHandler EndUpdate;
        public event EventHandler<ExportToCsvEventArgs> ExportToCsv;
        public virtual DXPopupMenu GetContextPopupMenu(Control owner) => null;
        public event EventHandler ResetAutoFit;

        #region Protected methods

        protected bool CanExecuteClearSelectionCommand() => SelectedCount > 0;

		protected virtual bool CanExecuteNavigateToItemCommand(object item) => false;

		/// <summary>
		/// Used instead of CreateNotification whenever IsError is set, showing "!" as the critical
		/// text.
		/// </summary>
		protected virtual Notification CreateErrorNotification() => new Notification
			{
				CriticalText = "!",
				WarningText = null
			};

		/// <summary>
		/// Builds an action a subclass can add to Actions; it is enabled only while some item is
		/// visible, and it shows the Save As dialog and raises ExportToCsv with the chosen path.
		/// </summary>
		protected UserAction CreateExportToCsvAction()
		{
			return new UserAction(ExecuteExportToCsvCommand, CanExecuteExportToCsvCommand)
			{
				Text = Resources.AuditJournal_Export_to_CSV,
				ActionType = UserActionType.Other,
				Tag = "Export"
			};
		}

		/// <summary>
		/// Creates notification that should be shown in view.
		/// </summary>
		protected virtual Notification CreateNotification()
		{
			// Counts all items, visible or not; for example 3 critical and 0 warning items give
			// "3" and null.
			int countCritical = Items.Count(x => x.Status == TableItemStatus.Critical);
			int countWarning = Items.Count(x => x.Status == TableItemStatus.Warning);
			return new Notification
			{
				CriticalText = countCritical == 0 ? null : countCritical.ToString(),
				WarningText = countWarning == 0 ? null : countWarning.ToString()
			};
		}

		protected virtual void ExecuteNavigateToItemCommand(object item)
		{
		}

		/// <summary>
		/// First gate in ProcessFilters: an item rejected here is hidden before search and filters
		/// are checked.
		/// </summary>
		protected virtual bool GetItemVisible(T item)
		{
			return true;
		}

		protected void OnExportToCsv(ExportToCsvEventArgs eventArgs)
		{
			ExportToCsv?.Invoke(this, eventArgs);
		}

		protected virtual void OnListItemUpdated(ListItemUpdatedEventArgs e) => ListItemUpdated?.Invoke(this, e);

		protected virtual void OnRefreshed() => Refreshed?.Invoke(this, EventArgs.Empty);

		protected virtual void OnResetAutoFit()
		{
			ResetAutoFit?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnSearching(SearchableEventArgs e) => Searching?.Invoke(this, e);

		protected virtual void OnSelectedItemsChanged() => SelectedItemsChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A response whose Data is null, or any exception thrown here, puts the view into the
        /// error state.
        /// </summary>
        protected abstract Task<GetDataResponse> GetDataAsync( GetDataOptions context, CancellationToken cancellationToken);

		protected void RefreshFilters()
		{
			if(PrintDebug)
				Debug.Print("RefreshFilters at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff "));
			// Filtering does not run inline; RefreshFiltersInternal is handed to
			// ScheduledAction.PostOnce and later runs DoRefreshFilters with reset true.
			ScheduledAction.PostOnce(RefreshFiltersInternal);
		}         

		/// <summary>
		/// Lets a subclass push data without GetDataAsync, repeating the success path of
		/// RefreshDataAsync; it neither touches IsUpdating nor catches errors.
		/// </summary>
		protected void SetData(List<T> data, CancellationToken cancellationToken)
		{
			var sw = Stopwatch.StartNew();
			IsError = false;
			using (Garvanex.Infrastructure.Bindings.Helpers.SuspendListChangedEvents(Items, true))
			{
				Garvanex.Infrastructure.Bindings.Helpers.Reset(Items, data);

				if (PrintDebug)
					Debug.Print("SetData refreshed0 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

				// reset is false because Items has just been reset inside the suspension scope.
				DoRefreshFilters(false, cancellationToken);

				if (PrintDebug)
					Debug.Print("SetData refreshed at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

				OnDataRefreshed(data, true, cancellationToken);

				if (PrintDebug)
					Debug.Print("SetData refreshed2 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

				UpdateNotification();
			}
		}

        /// <summary>
        /// The posted DoUpdateNotification checks SupportsNotification again, since the flag can
        /// change before it runs.
        /// </summary>
        protected void UpdateNotification()
        {
            if (!SupportsNotification)
                return;

            ScheduledAction.PostOnce(DoUpdateNotification);
        }

        #endregion Protected methods

        #region Private methods

        private bool CanExecuteClearAllFiltersCommand() => Filters.Any(filter => filter.IsActivated);

        /// <summary>
        /// Export is enabled only while at least one item is visible.
        /// </summary>
        private bool CanExecuteExportToCsvCommand() => Items.Any(x => x.IsVisible);

        /// <summary>
        /// Visibility is set synchronously by ProcessFilters, but UpdateFiltersAsync is not
        /// awaited, so filter counts and texts can update after EndUpdate; both lists are copied
        /// with ToList so the background counting reads snapshots of the lists, not the live
        /// collections.
        /// </summary>
        private void DoRefreshFilters( bool reset, CancellationToken cancellationToken)
        {
            if (PrintDebug)
                Debug.Print("DoRefreshFilters at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
			OnBeginUpdate();
			ProcessFilters();

			UpdateFiltersAsync(Filters.Where(x => x.IsVisible).ToList(), Items.ToList(), cancellationToken);

			// Only the posted path from RefreshFilters passes true, telling the bound grid to
			// reread the list.
			if (reset)
				Items.ResetBindings();

			NotifyProperties(false);

			OnEndUpdate();
		}

		private void DoUpdateNotification()
		{
			if(!SupportsNotification)
				return;

			Notification = IsError ? CreateErrorNotification() : CreateNotification();
			Update();
		}

		private void ExecuteClearAllFiltersCommand()
		{
			// Each IsActive change also triggers RefreshFilters through FilterPropertyChanged, in
			// addition to the call below.
			foreach (var filter in Filters)
				filter.IsActive = false;

			RefreshFilters();
		}

		/// <summary>
		/// Executes clear selection command.
		/// </summary>
		private void ExecuteClearSelectionCommand() => SetSelectedItems(null);

		/// <summary>
		/// Executes export table to CSV command.
		/// </summary>
		private void ExecuteExportToCsvCommand()
		{
			string path = null;

			// A cancelled dialog ends the command without raising ExportToCsv; writing the file is
			// left to the event's handlers.
			if (!SelectSaveAsCsvFilename(ref path))
				return;

			var args = new ExportToCsvEventArgs
			{
				Path = path,
			};
			OnExportToCsv(args);
		}       

		private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsActive triggers a refilter; the Text and IsEnabled changes made by
			// UpdateFiltersAsync are ignored, which would otherwise cause repeated refilters.
			if (e.PropertyName == nameof(TableFilter<T>.IsActive))
				RefreshFilters();
		}

		private void FiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Add and Remove keep filter subscriptions in step with the collection; Replace, Move
			// and Reset throw, so filters must be added and removed one by one.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (TableFilter<T> newItem in e.NewItems)
						newItem.PropertyChanged += FilterPropertyChanged;
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (TableFilter<T> oldItem in e.OldItems)
						oldItem.PropertyChanged -= FilterPropertyChanged;
					break;
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
				case NotifyCollectionChangedAction.Reset:
					throw new GarvanexException("Unsupported operation");
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnBeginUpdate()
		{
			// Two nested begins move the counter 0→1→2 and only the first raises BeginUpdate; the
			// matching ends move it 2→1→0 and only the last raises EndUpdate.
			if (_updateCounter++ != 0)
				return;
			BeginUpdate?.Invoke(this, EventArgs.Empty);
		}

		private void OnCurrentChanged()
		{
			CurrentChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnDataRefreshed(IList<T> data, bool dataChanged, CancellationToken cancellationToken)
		{
			DataRefreshed?.Invoke(this, new DataRefreshEventArgs(data, dataChanged, cancellationToken));
		}

		private void OnEndUpdate()
		{
			if (--_updateCounter != 0)
				return;
			EndUpdate?.Invoke(this, EventArgs.Empty);
		}

		private void ProcessFilters()
		{
			string[] searchCriteria = null;
			SearchableEventArgs e = null;
			// The search text is parsed once per pass, and the Searching event lets a handler
			// supply a RowReader; without one, or with no searchable columns, search hides
			// nothing.
			if (!string.IsNullOrWhiteSpace(_searchString))
			{
				searchCriteria = SearchHelpers.ParseSearchText(_searchString);

				e = new SearchableEventArgs();
				OnSearching(e);
			}

			foreach (var filter in Filters)
				filter.IsVisible = filter.GetIsApplicable?.Invoke() ?? true;

			// Taken from all filters, including those just marked not visible.
			var activatedFilters = Filters.Where(x => x.IsActivated).ToArray();            

			for (int i = 0; i < Items.Count; i++)
			{
				var item = Items[i];
				bool isVisible = GetItemVisible(item);
				if (isVisible && e != null && e.RowReader?.SearchableColumnsInfo?.Length > 0)
					isVisible = SearchHelpers.CalculateVisibility(e.RowReader, i, searchCriteria);
				if (isVisible)
				{
					// An item must satisfy every activated filter; the loop stops at the first
					// rejection, so an item that passes GetItemVisible and search but fails one
					// filter is hidden.
					foreach (var filter in activatedFilters)
					{
						isVisible = filter.GetIsItemVisible(item);
						if (!isVisible)
							break;
					}
				}

				item.IsVisible = isVisible;
			}            
		}

		private async Task RefreshDataAsync(GetDataOptions options, CancellationToken cancellationToken = default)
		{
			if (options == null) throw new ArgumentNullException(nameof(options));
			try
			{
                var sw = Stopwatch.StartNew();
				
				var response = await GetDataAsync(options, cancellationToken);
				var data = response.Data;

                if (PrintDebug)
                    Debug.Print("Fetch0 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

                if (data == null)
				{
					// Only a manual refresh clears the list; an auto refresh keeps the last data
					// on screen while flagging the error.
					if (!options.IsAutoRefresh)
						Items.Clear();
					IsError = true;
					return;
				}

				IsError = false;
				using (Garvanex.Infrastructure.Bindings.Helpers.SuspendListChangedEvents(Items, true))
				{
					Garvanex.Infrastructure.Bindings.Helpers.Reset(Items, data);
					if (PrintDebug)
						Debug.Print("Fetch at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
					DoRefreshFilters(false, cancellationToken);
					if (PrintDebug)
						Debug.Print("Fetch2 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));
					OnDataRefreshed(data, true, cancellationToken);
					if (PrintDebug)
						Debug.Print("Fetch3 at " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"));

					UpdateNotification();
				}
				
				if (PrintDebug)
					Debug.Print($@"{GetType().Name} REFRESH DONE: {sw.Elapsed}");
			}
			catch (Exception)
			{
				// Any exception, cancellation included, is handled like a null response.
				if (!options.IsAutoRefresh)
					Items.Clear();
				IsError = true;
			}
		}

		private void RefreshFiltersInternal()
		{
			DoRefreshFilters(true, CancellationToken.None);
		}

        /// <summary>
        /// Shows Save As CSV dialog and returns the selected file name.
        /// </summary>
        /// <returns>true if valid file name has been selected; otherwise false.</returns>
        private static bool SelectSaveAsCsvFilename( ref string fileName )
        {
		    SaveFileDialog dlg = new SaveFileDialog
            {
                Filter = Resources.Csv_Filename_Filter,
                Title = Resources.Csv_Filename_SaveAs
            };

            if (dlg.ShowDialog() != DialogResult.OK)
                return false;

            fileName = dlg.FileName;

            return true;
        }

		/// <summary>
		/// Updates table.
		/// </summary>
		private void TableViewModel_SelectedItemsChanged(object sender, EventArgs e)
		{
			// The count is formatted with the invariant culture into the clear-selection caption.
			ClearSelectionCommand.Text = string.Format(Resources.TableViewModel_SelectedCount_Format, SelectedCount.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Updates table.
		/// </summary>
		private void TableViewModel_Updating(object sender, EventArgs e) => UpdateActions();

		private void UpdateActions()
		{
			OnBeginUpdate();

			// Null entries in Actions are skipped.
			foreach (var action in Actions)
				action?.RaiseCanExecuteChanged();

			OnEndUpdate();
		}

		/// <summary>
		/// Starts one background count per filter of items that are visible and also accepted by
		/// that filter, plus one count of all visible items; with 10 items, 6 visible and a filter
		/// accepting 4 of those, the filter text is composed from 4 and the clear-all caption shows
		/// 6.
		/// </summary>
		private async void UpdateFiltersAsync(IList<TableFilter<T>> filters, IList<T> items, CancellationToken cancellationToken)
		{
			try
			{
				var tasks = new List<Task<int>>();
				foreach (var filter in filters)
				{
					// The token only keeps a task from starting; the count itself does not observe
					// it.
					var task = Task.Run(() => items.Count(x => x.IsVisible && filter.GetIsItemVisible(x)), cancellationToken);
					tasks.Add(task);
				}

				var countAllTask = Task.Run(() => items.Count(x => x.IsVisible), cancellationToken);

				await Task.WhenAll(tasks);
				int filteredCount = await countAllTask;

				// tasks and filters share positions, so tasks[i] holds the count for filters[i];
				// these awaits complete immediately after WhenAll.
				for (int i = 0; i < tasks.Count; ++i)
				{
					var task = tasks[i];
					var filter = filters[i];
					int count = await task;

					filter.Text = filter.ComposeText(count);
					// An activated filter with zero matches stays enabled so it can still be
					// turned off.
					filter.IsEnabled = filter.IsAlwaysEnabled || count > 0 || filter.IsActivated;
				}

				_clearAllFiltersCommand.Text = string.Format(Resources.TableViewModel_RefreshFilters_Text_Format, filteredCount);
				_clearAllFiltersCommand.RaiseCanExecuteChanged();
			}
			catch (OperationCanceledException)
			{
				// just ignore
			}
		}

        #endregion Private methods

        #region Nested type: DataRefreshEvent

        /// <summary>
        /// Carries the same list that was loaded into Items; callers in this class always pass
        /// dataChanged true.
        /// </summary>
        public class DataRefreshEventArgs : EventArgs
		{
			public DataRefreshEventArgs(IList<T> data, bool dataChanged, CancellationToken cancellationToken)
			{
				Data = data;
				DataChanged = dataChanged;
				CancellationToken = cancellationToken;
			}

			public CancellationToken CancellationToken { get; }

			public bool DataChanged { get; }

			public IList<T> Data { get; }
		}

        #endregion

        #region Nested type: GetDataOptions

        protected class GetDataOptions
		{
            /// <summary>
            /// False for user-requested refreshes; when true, a failed fetch leaves existing items
            /// in place.
            /// </summary>
            public bool IsAutoRefresh { get; set; }
        }

        #endregion

        #region Nested type: GetDataResponse

        protected class GetDataResponse
		{
			public GetDataResponse(List<T> data)
			{
				Data = data;
			}

			public bool IsSorted { get; set; }

			/// <summary>
			/// Null here marks the fetch as failed.
			/// </summary>
			public List<T> Data { get; set; }

			public bool HasChanges { get; set; } = true;
		}

        #endregion
    }
}

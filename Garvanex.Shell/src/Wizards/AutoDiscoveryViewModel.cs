using System;
using System.Collections.Generic;
using System.Threading;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Dialog model shared by the device and server auto-discovery wizards: the pages and grids the view registers,
    /// the page shown (which also picks the grid it works on), a network search of the server with its progress and
    /// outcome that can be stopped (and is when the dialog closes), and OK and Cancel.
    /// </summary>
    public abstract class AutoDiscoveryViewModel<TViewType, TGridViewType, TPage> : DialogViewModel
        where TViewType : struct, Enum
    {
        // No page is shown until the view selects one; the value matches no page, so the view's first selection
        // reaches the setter.
        private TViewType _activeViewType = (TViewType)Enum.ToObject(typeof(TViewType), -1);
        private bool _isSearching;
        private int _progress;
        private string _info;
        private CancellationTokenSource _searchCancellation;

        protected AutoDiscoveryViewModel()
        {
            CancelScanCommand = new HardCommand(() => _searchCancellation?.Cancel(), () => IsSearching);
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
            // A search still running when the dialog closes is stopped.
            Closing += (s, e) => _searchCancellation?.Cancel();
        }

        public event EventHandler<ViewChangedEventArgs<TViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<TGridViewType>> ActiveGridViewChanged;

        public Dictionary<TGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<TGridViewType, IValidatableGridViewModel>();

        public Dictionary<TViewType, TPage> ViewModelMap { get; } = new Dictionary<TViewType, TPage>();

        /// <summary>
        /// Starts a search.
        /// </summary>
        public ICommand StartScanCommand { get; protected set; }

        public ICommand CancelScanCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public bool IsSearching
        {
            get => _isSearching;
            private set => SetField2(ref _isSearching, value);
        }

        /// <summary>
        /// Percent of the search done.
        /// </summary>
        public int Progress
        {
            get => _progress;
            private set => SetField(ref _progress, value);
        }

        /// <summary>
        /// What the search is doing or how it ended.
        /// </summary>
        public string Info
        {
            get => _info;
            private set => SetField(ref _info, value);
        }

        /// <summary>
        /// The page shown.
        /// </summary>
        protected TViewType ShownPage => _activeViewType;

        /// <summary>
        /// Shows the page and the grid it works on; <paramref name="propertyName"/> is the property of the page shown.
        /// </summary>
        protected void ShowPage(TViewType value, string propertyName)
        {
            if (EqualityComparer<TViewType>.Default.Equals(_activeViewType, value))
            {
                return;
            }

            _activeViewType = value;
            RaisePropertyChanged(propertyName);
            ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<TViewType>(value));
            if (ViewModelMap.TryGetValue(value, out var page))
            {
                ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<TGridViewType>(GetGridViewType(page)));
            }
        }

        /// <summary>
        /// The grid the page works on.
        /// </summary>
        protected abstract TGridViewType GetGridViewType(TPage page);

        protected abstract bool CanExecuteOkCommand();

        protected abstract void ExecuteOkCommand();

        /// <summary>
        /// Runs the search on the server; <paramref name="take"/> takes what it found and gives the count that
        /// <paramref name="foundFormat"/> shows. A stopped search shows <paramref name="cancelled"/>, a failed one
        /// the server's error.
        /// </summary>
        protected async void Search<T>(Func<AdminSession, T> search, Func<T, int> take, string searching, string foundFormat, string cancelled)
        {
            var cancellation = new CancellationTokenSource();
            _searchCancellation = cancellation;
            IsSearching = true;
            Progress = 0;
            Info = searching;
            try
            {
                var found = await Globals.CurrentSession.DataManager.DoAsync(search, cancellation.Token);
                Info = string.Format(foundFormat, take(found));
            }
            catch (OperationCanceledException)
            {
                Info = cancelled;
            }
            catch (CSException ex)
            {
                // The server refused or failed the search.
                Info = CSException.GetErrorMessage(ex.ErrorCode);
            }
            catch (GarvanexException ex)
            {
                Info = ex.Message;
            }
            finally
            {
                Progress = 100;
                IsSearching = false;
                _searchCancellation = null;
            }
        }

        /// <summary>
        /// Creates the resources in the session's default folder, in one request; true when the server took them.
        /// </summary>
        protected static bool CreateInDefaultFolder(IEnumerable<Resource> resources)
        {
            var request = new UpdateRequest();
            foreach (var resource in resources)
            {
                resource.FolderId = Globals.CurrentSession.DefaultFolderId;
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, resource));
            }

            var result = Common.Utils.UpdateObjects(request);
            return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
        }
    }
}

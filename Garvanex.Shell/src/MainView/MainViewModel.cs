using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Garvanex.Controls;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common.Folders;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView
{
    /// <summary>
    ///     The main window: one navigation item per table view (grouped by category), the active table, the
    ///     back/forward history, the breadcrumb, and the application and user menus.
    /// </summary>
    public class MainViewModel : ViewModel
    {
        private readonly Dictionary<ViewType, ITableViewModel> _tableModels = new Dictionary<ViewType, ITableViewModel>();
        private readonly Stack<ViewType> _back = new Stack<ViewType>();
        private readonly Stack<ViewType> _forward = new Stack<ViewType>();
        private ViewType _activeViewType;
        private string _pathText;
        private string _topWarning;
        private bool _isFolderFilterVisible;

        public MainViewModel()
        {
            foreach (var category in Enum.GetValues(typeof(CategoryType)).Cast<CategoryType>())
            {
                NavBarGroups[category] = new NavBarGroup
                {
                    Text = category.GetEnumDisplayName(),
                    ImageType = category.GetEnumAttributes<ImageTypeAttribute>().FirstOrDefault()?.ImageType ?? default,
                    IsVisible = category.GetEnumAttributes<RequiredFeatureAttribute>().All(x => x.Restriction.CheckAccess())
                };
            }

            foreach (var viewType in Enum.GetValues(typeof(ViewType)).Cast<ViewType>())
            {
                var category = viewType.GetEnumAttributes<ViewCategoryAttribute>().FirstOrDefault();
                if (category == null || !viewType.GetEnumAttributes<ViewAttribute>().Any())
                {
                    continue;
                }

                // An item shows only where its group may show, pinned or not.
                var group = NavBarGroups[category.CategoryType];
                NavBarItems[viewType] = new NavBarItem
                {
                    Value = viewType,
                    Text = viewType.GetEnumDisplayName(),
                    Group = group,
                    IsVisible = group.IsVisible && viewType.GetEnumAttributes<RequiredPermissionAttribute>().All(x => x.Restriction.CheckAccess())
                };
            }

            RefreshCommand = new HardCommand(() => RefreshActiveViewAsync(CancellationToken.None));
            GoBackCommand = new HardCommand(() => Navigate(_back, _forward), () => _back.Count > 0);
            GoForwardCommand = new HardCommand(() => Navigate(_forward, _back), () => _forward.Count > 0);
            ApplicationCommands = CreateApplicationCommands();
            UserCommands = new List<UiCommand>
            {
                new UiCommand(Globals.CloseCurrentSession) { Text = Resources.MainViewModel_Logout }
            };
            UserDisplayName = Globals.CurrentSession.UserTitle;
            Globals.CurrentSession.Disconnected += (sender, e) => Globals.PostOnUi(() => TopWarning = Resources.ConnectionState_Disconnected);
            Globals.CurrentSession.Connected += (sender, e) => Globals.PostOnUi(() => TopWarning = null);
            Globals.Events.ViewChanged += Events_ViewChanged;
            if (Globals.CurrentSession.IsFoldersAllowed)
            {
                FolderFilterViewModel.FolderItemsTable.Initialize();
                FolderFilterViewModel.FolderItemsTable.SelectedItemsChanged += (sender, e) => ApplyFolderFilter();
            }
        }

        public IDictionary<CategoryType, NavBarGroup> NavBarGroups { get; } = new Dictionary<CategoryType, NavBarGroup>();

        public IDictionary<ViewType, NavBarItem> NavBarItems { get; } = new Dictionary<ViewType, NavBarItem>();

        public ICollection<UiCommand> ApplicationCommands { get; }

        public ICollection<UiCommand> UserCommands { get; }

        public HardCommand RefreshCommand { get; }

        public HardCommand GoBackCommand { get; }

        public HardCommand GoForwardCommand { get; }

        public FolderFilterViewModel FolderFilterViewModel { get; } = new FolderFilterViewModel();

        public string UserDisplayName { get; }

        /// <summary>
        ///     The table shown in the main window.
        /// </summary>
        public ViewType ActiveViewType
        {
            get => _activeViewType;
            private set
            {
                if (SetField(ref _activeViewType, value))
                {
                    RaisePropertyChanged(nameof(NavigationViewType));
                    IsFolderFilterVisible = ActiveFolderFilter != null && Globals.CurrentSession.IsFoldersAllowed;
                    ApplyFolderFilter();
                    UpdatePath();
                }
            }
        }

        /// <summary>
        ///     The item selected in the navigation tree; selecting one shows its table and records the previous one
        ///     for <see cref="GoBackCommand" />.
        /// </summary>
        public ViewType NavigationViewType
        {
            get => _activeViewType;
            set
            {
                if (value == _activeViewType)
                {
                    return;
                }

                // A table chosen in the navigation tree shows all its items, not those it was last opened for.
                ShowTable(value, new TableViewContext(null));
            }
        }

        public string PathText
        {
            get => _pathText;
            private set => SetField(ref _pathText, value);
        }

        public string TopWarning
        {
            get => _topWarning;
            private set => SetField(ref _topWarning, value);
        }

        public bool IsFolderFilterVisible
        {
            get => _isFolderFilterVisible;
            private set => SetField(ref _isFolderFilterVisible, value);
        }

        private ITableViewModel ActiveTableModel => _tableModels.TryGetValue(_activeViewType, out var model) ? model : null;

        /// <summary>
        ///     The folder filter the active table offers, if any.
        /// </summary>
        private IFolderFilter ActiveFolderFilter => ActiveTableModel?.GetService(typeof(IFolderFilter)) as IFolderFilter;

        /// <summary>
        ///     Registers the view model of a created table view; null removes it.
        /// </summary>
        public void RegisterTableModel(ViewType viewType, ITableViewModel tableViewModel)
        {
            if (tableViewModel == null)
            {
                _tableModels.Remove(viewType);
                return;
            }

            _tableModels[viewType] = tableViewModel;
        }

        public void SetSearchString(string search) => ActiveTableModel?.SetSearchString(search, true);

        /// <summary>
        ///     Shows on each navigation item of the category the notification of its table.
        /// </summary>
        public void RefreshNotificationCategory(CategoryType categoryType, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            foreach (var item in NavBarItems.Where(x => x.Value.Group == NavBarGroups[categoryType]))
            {
                var model = _tableModels.TryGetValue(item.Key, out var tableModel) ? tableModel : null;
                var notification = model != null && model.SupportsNotification ? model.Notification : null;
                item.Value.Notification = notification;
                item.Value.IsNotificationVisible = notification?.CriticalText != null || notification?.WarningText != null;
            }
        }

        /// <summary>
        ///     Loads the active table, then reloads it every <see cref="Properties.Settings.AutoRefreshInterval" />
        ///     milliseconds (0 turns that off) until the token is cancelled.
        /// </summary>
        public async void StarProcessing(CancellationToken cancellationToken)
        {
            try
            {
                await RefreshActiveViewAsync(cancellationToken);
                while (Properties.Settings.Default.AutoRefreshInterval > 0)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(Properties.Settings.Default.AutoRefreshInterval), cancellationToken);
                    await RefreshActiveViewAsync(cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        ///     The application (info) menu: the main window's own dialogs. A dialog whose code names a feature or
        ///     permission is added only when its restriction grants access (<c>new FeatureRestriction(...).CheckAccess()</c>).
        /// </summary>
        private static List<UiCommand> CreateApplicationCommands()
        {
            return new List<UiCommand>
            {
                new UiCommand(ShowSettings) { Text = Resources.SettingsViewModel_Caption },
                new UiCommand(Common.Utils.ShowAboutDialog) { Text = Resources.MainViewModel_About },
                new UiCommand(Common.Utils.ShowCloudConnector) { Text = Resources.CloudConnectorViewModel_Cloud_connector },
                new UiCommand(Common.Utils.ShowSystemUpgrade) { Text = Resources.UpgradeSettingsViewModel_Caption },
                new UiCommand(Common.Utils.ShowCyberSecurityReport) { Text = "Cybersecurity report" }
            };
        }

        /// <summary>
        ///     The settings dialog, its pages loaded from the saved settings.
        /// </summary>
        private static void ShowSettings()
        {
            var settings = new Settings.SettingsViewModel();
            settings.Load();
            using (var view = new Settings.SettingsView { ViewModel = new Settings.SettingsDialogViewModel { MultiPageViewModel = settings } })
            {
                DialogUtils.ShowDialogView(view);
            }
        }

        private async Task RefreshActiveViewAsync(CancellationToken cancellationToken)
        {
            var model = ActiveTableModel;
            if (model != null)
            {
                await model.RefreshAsync(cancellationToken);
                UpdatePath();
            }

            foreach (var category in NavBarGroups.Keys)
            {
                RefreshNotificationCategory(category, cancellationToken);
            }
        }

        private void Navigate(Stack<ViewType> from, Stack<ViewType> to)
        {
            to.Push(_activeViewType);
            ActiveViewType = from.Pop();
            NotifyCommands();
        }

        /// <summary>
        ///     A table asked to show another one (for example the channels of a device) with its context.
        /// </summary>
        private void Events_ViewChanged(object sender, Events.ViewChangedEventArgs e)
        {
            ShowTable(e.ViewType, e.Context);
        }

        /// <summary>
        ///     Shows the table with the context, recording the previous one for <see cref="GoBackCommand" />, and loads it.
        /// </summary>
        private void ShowTable(ViewType viewType, TableViewContext context)
        {
            if (_tableModels.TryGetValue(viewType, out var model))
            {
                model.Context = context;
            }

            if (viewType != _activeViewType)
            {
                _back.Push(_activeViewType);
                _forward.Clear();
                ActiveViewType = viewType;
                NotifyCommands();
            }

            RefreshActiveViewAsync(CancellationToken.None);
        }

        /// <summary>
        ///     The active table shows the items of the folders selected in the folder tree (all when none is chosen).
        /// </summary>
        private void ApplyFolderFilter()
        {
            if (IsFolderFilterVisible)
            {
                ActiveFolderFilter.SetFolders(FolderFilterViewModel.FolderItemsTable.GetSelectedFolders(), true);
            }
        }

        private void UpdatePath()
        {
            var path = ActiveTableModel?.GetPath();
            PathText = path != null && path.Count > 0 ? string.Join(" > ", path) : _activeViewType.GetEnumDisplayName();
        }
    }
}

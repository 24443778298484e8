/*
 * Hosts the main shell screen: a navigation tree, an optional folder filter, and a view collection
 * that shows one control per ViewType. BindViewModel binds the controls to MainViewModel, fills
 * the tree, builds a control for every ViewType the user may open, and starts processing under a
 * cancellation token that UnbindViewModel cancels. RegisterView keeps _views, the collection's
 * child controls and the model's table registrations in step, either reusing or replacing each
 * control. Session data changes and global refresh requests rebuild views through RefreshView, and
 * key presses go first to F5 handling and then to the selected view.
 */
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.Common.Folders;
using Garvanex.Shell.Views.TableViews;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.MainView
{
    public partial class MainView : GarvanexXtraView
    {
        /// <summary>
        /// Drives _navigationTreeView through the shared NavigationItemsTable; groups, items,
        /// selection and saved layout all pass through it.
        /// </summary>
        private readonly NavigationTreeManager _navBarManager;
        /// <summary>
        /// Created in BindViewModel, and cancelled and disposed in UnbindViewModel; every token
        /// handed to the view model comes from it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Maps each ViewType to its control, or to null when the user lacks permission or the type
        /// has no ViewAttribute; the action binding reads it to pick the shown control.
        /// </summary>
        private readonly IDictionary<ViewType, Control> _views = new Dictionary<ViewType, Control>();
        /// <summary>
        /// Built on the first left click of its button and reused afterwards.
        /// </summary>
        private DXPopupMenu _infoMenu;
        private DXPopupMenu _userInfoMenu;

        public MainView()
        {
            // Must run first, because every control field used below is created inside
            // InitializeComponent.
            InitializeComponent();
            _topNavigationPanel.BackColor = UiGlobals.HeaderBackColor;
            _breadCrubmLabel.ForeColor = UiGlobals.HeaderForeColor;
            ViewModelType = typeof(MainViewModel);
            // The same table instance backs both the manager and the tree view, so items added to
            // the manager appear in the tree.
            var itemTable = new NavigationItemsTable();
            _navBarManager = new NavigationTreeManager(_navigationTreeView, itemTable) { AllowPinned = true, UseTopLevelGroups = true };
            _navigationTreeView.ViewModel = itemTable;
            _searchControl.SearchTextChanged += _searchControl_SearchTextChanged;
            _navBarManager.ConfigurationChanged += OnTreeConfigurationChanged;
        }

        private void OnTreeConfigurationChanged(object sender, EventArgs e)
        {
            var manager = (NavigationTreeManager)sender;
            // Persists the layout on every change, so the last arrangement is restored by
            // SetConfiguration on the next bind or refresh request; the cast requires the event to
            // come from a NavigationTreeManager.
            Globals.ConsoleApplication.Settings.NavigationTreeConfiguration = manager.GetConfiguration();
            Globals.ConsoleApplication.Settings.Save();
        }

        public MainViewModel MainViewModel => (MainViewModel)ViewModel;

        /// <summary>
        /// Only valid after BindViewModel has created the source.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        private void PerformOnKeyDown(KeyEventArgs e)
        {
            // F5 is handled here for every view by clicking the refresh button, which runs the
            // RefreshCommand bound to it.
            if (e.KeyCode == Keys.F5)
            {
                _refresh.PerformClick();
                e.Handled = true;
                return;
            }

            // Other keys go to the selected view only when it implements IInputEventPerformer;
            // otherwise e.Handled stays false and the key continues to the base handling.
            if (_viewCollection.SelectedControl is IInputEventPerformer performer)
            {
                performer.PerformOnKeyDown(e);
            }
        }

        private bool CanPerformOnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                return true;
            }

            // While focus sits in the top search box or in the folder filter's search box, keys
            // are left to the text editor instead of the selected view.
            var focusedControl = this.FindFocusedControl();
            if (focusedControl != null)
            {
                if (focusedControl.IsChildControl(_searchControl))
                {
                    return false;
                }

                if (focusedControl.IsChildControl(_folderFilterView.SearchControl))
                {
                    return false;
                }
            }

            return _viewCollection.SelectedControl is IInputEventPerformer performer && performer.CanPerformOnKeyDown(e);
        }

        protected override void BindViewModel()
        {
            var viewModel = MainViewModel;
            // Created before RefreshView runs below, since RefreshView reads CancellationToken.
            _cancellationTokenSource = new CancellationTokenSource();
            Globals.CurrentSession.DataChanged += ApplicationContextDataChanged;
            Globals.Events.RefreshRequested += Events_RefreshRequested;

            // The warning strip is shown only when TopWarning holds non-whitespace text.
            ControlBindings.AddOneWayBinding(_topNotificationPanel, p => p.Visible, viewModel, p => p.TopWarning, s => !string.IsNullOrWhiteSpace(s));
            ControlBindings.AddOneWayBinding(_warningLabel, p => p.Text, viewModel, p => p.TopWarning);
            RefreshView(true);

            // Binding is suspended while groups and items are added, and the saved configuration
            // is applied before any item is added; ResumeBind then applies everything in one pass.
            _navBarManager.SuspendBind();
            _navBarManager.SetConfiguration(Globals.ConsoleApplication.Settings.NavigationTreeConfiguration);
            foreach (var item in viewModel.NavBarGroups)
            {
                _navBarManager.NavigationGroups.Add(item.Value);
            }

            foreach (var item in viewModel.NavBarItems)
            {
                _navBarManager.NavigationItems.Add(item.Value);
            }
            _navBarManager.ResumeBind(true);

            // With IsFolderFilterVisible false only Panel2, the view collection, is shown and the
            // folder filter panel collapses.
            ControlBindings.AddOneWayBinding(_tableContainer, p => p.PanelVisibility, viewModel, p => p.IsFolderFilterVisible, x => x ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel2);
            ControlBindings.AddOneWayBinding(_folderFilterView, p => p.ViewModel, viewModel, p => p.FolderFilterViewModel);
            ControlBindings.AddCommandBinding(_refresh, viewModel, x => x.RefreshCommand);
            ControlBindings.AddCommandBinding(Back, viewModel, x => x.GoBackCommand);
            ControlBindings.AddCommandBinding(Forward, viewModel, x => x.GoForwardCommand);

            _navBarManager.SelectedItemChanging += NavigationView_SelectedItemChanging;
            ControlBindings.AddNotifyPropertyChangedBinding(_navBarManager, x => x.Value, viewModel, x => x.NavigationViewType);

            // Runs whenever the model changes: redraw is paused while the panel visibility and the
            // shown control are switched together, and a ViewType with no registered control
            // leaves the collection showing nothing.
            ControlBindings.AddActionBinding(this, viewModel, (view, model) =>
            {
                using (view._tableContainer.NoRedraw())
                {
                    view._tableContainer.PanelVisibility = model.IsFolderFilterVisible ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel2;
                    view._viewCollection.SelectedControl = view._views.GetValueOrDefault(model.ActiveViewType);
                }
            });

            ControlBindings.AddBinding(_userInfo, p => p.Text, viewModel, p => p.UserDisplayName);
            ControlBindings.AddOneWayBinding(_breadCrubmLabel, p => p.Text, viewModel, p => p.PathText);

            _viewCollection.ControlSelected += ViewCollection_ControlSelected;

            // In the designer the method stops here, so no item is selected and no processing
            // starts.
            if (DesignMode)
            {
                return;
            }

            // Keeps a usable starting selection: with no selection, or one that is hidden or
            // disabled, the first enabled and visible item is chosen, or null when there is none.
            if (_navBarManager.SelectedItem == null || !_navBarManager.SelectedItem.IsVisible || !_navBarManager.SelectedItem.IsEnabled)
            {
                _navBarManager.SelectedItem = _navBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
            }

            Focus();
            viewModel.StarProcessing(CancellationToken);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true ends processing of the key; unhandled keys, and keys the selected
            // view declines, fall through to the base class.
            var e = new KeyEventArgs(keyData);
            if (CanPerformOnKeyDown(e))
            {
                PerformOnKeyDown(e);
                if (e.Handled)
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void UnbindViewModel()
        {
            // The source is cancelled and then disposed by the using block; the null check covers
            // an unbind without a prior bind.
            using (_cancellationTokenSource)
            {
                _cancellationTokenSource?.Cancel();
            }
            // Disposes every view control and clears each table model registration before the
            // global event handlers are detached.
            UnRegisterAllViews();
            Globals.CurrentSession.DataChanged -= ApplicationContextDataChanged;
            Globals.Events.RefreshRequested -= Events_RefreshRequested;
            _viewCollection.ControlSelected -= ViewCollection_ControlSelected;
        }

        private void _info_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var control = (Control)sender;
            if (_infoMenu == null)
            {
                _infoMenu = CreatePopup(MainViewModel.ApplicationCommands);
            }

            // Places the menu just below the button: for a button 32 pixels high the menu opens at
            // (0, 33) in the button's coordinates.
            var pop = new Point(0, control.Height + 1);
            ((IDXDropDownControl)_infoMenu).Show(new SkinMenuManager(DevExpress.LookAndFeel.UserLookAndFeel.Default), control, pop);
        }

        private void _searchControl_SearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            // Text changes arriving while the view is not bound are dropped rather than passed to
            // the view model.
            if (!IsBound)
            {
                return;
            }

            MainViewModel.SetSearchString(e.SearchString);
        }

        private void _userInfo_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var control = (Control)sender;
            if (_userInfoMenu == null)
            {
                _userInfoMenu = CreatePopup(MainViewModel.UserCommands);
            }

            var pop = new Point(0, control.Height + 1);
            ((IDXDropDownControl)_userInfoMenu).Show(new SkinMenuManager(DevExpress.LookAndFeel.UserLookAndFeel.Default), control, pop);
        }

        /// <summary>
        /// A reset notification rebuilds every view; otherwise existing controls are kept.
        /// </summary>
        private void ApplicationContextDataChanged(object sender, DataChangedEventArgs e) => RefreshView(e.Reset);

        /// <summary>
        /// A type is creatable only if no RequiredPermissionAttribute with a non-null Restriction
        /// fails CheckAccess and at least one ViewAttribute is present; an attribute with a null
        /// Restriction never blocks.
        /// </summary>
        private static bool CanCreateView(ViewType viewType) => !viewType
            .GetEnumAttributes<RequiredPermissionAttribute>()
            .Any(x => x.Restriction != null ? !x.Restriction.CheckAccess() : false) && viewType.GetEnumAttributes<ViewAttribute>()?.FirstOrDefault() != null;

        private DXPopupMenu CreatePopup(ICollection<UiCommand> uiCommands)
        {
            var menu = new DXPopupMenu { MenuViewType = DevExpress.Utils.Menu.MenuViewType.Menu };
            // The menu is registered with ControlBindings before its items are bound; each item's
            // caption follows the command's Text and its click runs the command.
            ControlBindings.Register(menu);
            foreach (var command in uiCommands)
            {
                var item = new DXMenuItem();
                ControlBindings.AddOneWayNotifyPropertyChangedBinding(item, p => p.Caption, command, p => p.Text);
                ControlBindings.AddCommandBinding(item, command, BindingOptions.EnableApply | BindingOptions.InjectEnabled);
                menu.Items.Add(item);
            }

            return menu;
        }

        private static IView CreateView(ViewType viewType)
        {
            // Repeats the checks of CanCreateView, so a direct call still returns null for a
            // forbidden or undescribed type.
            if (viewType.GetEnumAttributes<RequiredPermissionAttribute>()
                .Any(x => x.Restriction != null ? !x.Restriction.CheckAccess() : false))
            {
                return null;
            }

            var viewInfo = viewType.GetEnumAttributes<ViewAttribute>()?.FirstOrDefault();
            if (viewInfo == null)
            {
                return null;
            }

            // Needs the ViewAttribute's type to have a public parameterless constructor and to
            // implement IView.
            var view = (IView)Activator.CreateInstance(viewInfo.ViewType);
            if (view is IProvideDefaultViewModel provideDefaultViewModel)
            {
                view.ViewModel = provideDefaultViewModel.CreateViewModel(viewType, Globals.ServiceProvider);
            }

            if (view is ITableView tableView)
            {
                // Table views get their settings under the enum name as key and the display name
                // as caption.
                tableView.InitializeSettings(viewType.ToString(), viewType.GetEnumDisplayName(), Globals.ConsoleApplication.TableSettings);
            }

            return view;
        }

        private void Events_RefreshRequested(object sender, Events.RefreshRequestedEventArgs e)
        {
            // Reapplies the saved tree layout before the views are rebuilt.
            _navBarManager.SetConfiguration(Globals.ConsoleApplication.Settings.NavigationTreeConfiguration);
            RefreshView(e.Reset);
            // The shown table, rebuilt or not, reads the server again.
            MainViewModel.RefreshCommand.Execute(null);
        }

        private void NavigationView_SelectedItemChanging(object sender, NavBarItemChangingEventArgs e)
        {
            var args = new Events.ViewChangeRequestedEventArgs();
            // Any handler of the global event can veto the navigation by setting Cancel, which is
            // copied back to the tree.
            Globals.Events.OnViewChangRequested(args);
            e.Cancel = args.Cancel;
        }

        private void RefreshView(bool reset)
        {
            // Layout is held for the whole rebuild so views are added, replaced and removed in one
            // pass.
            using (this.NoLayout(true))
            {
                RegisterAllViews(reset);

                // The navigation panel and breadcrumb are shown only while at least one group is
                // visible; otherwise only Panel2 remains.
                var hasVisibleGroups = MainViewModel.NavBarGroups.Count(x => x.Value.IsVisible) > 0;
                _container.PanelVisibility = MainViewModel.NavBarGroups.Count(x => x.Value.IsVisible) > 0 ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel2;
                _breadCrubmLabel.Visible = hasVisibleGroups;

                // Cancellation during unbind raises OperationCanceledException here, which ends
                // the refresh quietly.
                try
                {
                    MainViewModel.RefreshNotificationCategory(CategoryType.Configuration, CancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        private void RegisterAllViews(bool reset)
        {
            foreach (ViewType viewType in Enum.GetValues(typeof(ViewType)).Cast<ViewType>())
            {
                RegisterView(viewType, reset);
            }
        }

        private void UnRegisterAllViews()
        {
            foreach (ViewType viewType in Enum.GetValues(typeof(ViewType)).Cast<ViewType>())
            {
                UnRegisterView(viewType);
            }
        }

        private void UnRegisterView(ViewType viewType)
        {
            // Clears the table model registration even when no control was stored for the type.
            var existingControl = _views.GetValueOrDefault(viewType);
            if (existingControl != null)
            {
                _views.Remove(viewType);
                _viewCollection.Controls.Remove(existingControl);
                existingControl.Dispose();
            }

            MainViewModel.RegisterTableModel(viewType, null);
        }

        private void RegisterView(ViewType viewType, bool reset)
        {
            // Worked cases: reset false, permitted, existing control X gives control X and an
            // early return; reset true and permitted gives a new control that replaces X;
            // permission lost gives null, which removes X.
            _views.TryGetValue(viewType, out var existingControl);
            var canCreateView = CanCreateView(viewType);
            var control = reset ? (canCreateView ? (Control)CreateView(viewType) : null) : canCreateView ? (existingControl ?? (Control)CreateView(viewType)) : null;

            // Also taken when the stored value is null, so a type that was forbidden earlier is
            // filled in as a new entry.
            if (_views.GetValueOrDefault(viewType) == null)
            {
                _views[viewType] = control;

                if (control != null)
                {
                    _viewCollection.Controls.Add(control);
                }

                // The cast is direct, so a created view's ViewModel must be null or an
                // ITableViewModel.
                MainViewModel.RegisterTableModel(viewType, (ITableViewModel)(control as IView)?.ViewModel);
            }
            else
            {
                var oldView = _views[viewType];
                if (oldView == control)
                {
                    return;
                }

                _views[viewType] = control;
                if (control != null)
                {
                    // The new control is appended and then moved to the old one's index; removing
                    // the old control afterwards leaves the new one in the same position.
                    var index = _viewCollection.Controls.IndexOf(oldView);
                    _viewCollection.Controls.Add(control);
                    _viewCollection.Controls.SetChildIndex(control, index);
                    // Moves the selection before the old control is removed and disposed, so the
                    // collection never shows a disposed control.
                    if (_viewCollection.SelectedControl == oldView)
                    {
                        _viewCollection.SelectedControl = control;
                    }
                }

                _viewCollection.Controls.Remove(oldView);
                // The old model is unregistered before disposal, then the new model, or null when
                // access was lost, is registered.
                MainViewModel.RegisterTableModel(viewType, null);
                oldView.Dispose();

                MainViewModel.RegisterTableModel(viewType, (ITableViewModel)(control as IView)?.ViewModel);
            }
        }

        private void ViewCollection_ControlSelected(object sender, EventArgs e)
        {
            try
            {
                var control = _viewCollection.SelectedControl;
                // Only focusable controls get focus, and any exception from focusing is swallowed
                // so a selection change never fails.
                if (control != null && control.CanFocus)
                {
                    control.Focus();
                }
            }
            catch
            {
            }
        }
    }
}

/*
 * Builds a dialog where a navigation tree picks an action page, one split pane shows the selected
 * action view and the other shows the selected grid view. The constructor creates the navigation
 * manager and the view model, fills the two ViewInfo tables, and then calls Initialize. Initialize
 * creates every view once, adds it to its collection and registers its view model in the view
 * model's maps. After that it builds the navigation items. When the view model is bound, the view
 * subscribes to its events and wires the footer buttons to commands. From then on the view model
 * drives page switching through the ActiveViewChanged and ActiveGridViewChanged events.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Editors.AccessControlItemEditor;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Selectors;
using Garvanex.Views;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    public partial class MultipleAccessControlItemsView : GarvanexXtraView, IDialogView
    {
        /// <summary>
        /// Both tables map an enum key to a ViewInfo whose View is created once in Initialize and
        /// then looked up again by the change handlers, so every key the view model raises must be
        /// present here.
        /// </summary>
        private readonly Dictionary<MultipleItemsGridViewType, ViewInfo> _gridViewInfos;
        private readonly Dictionary<MultipleItemsViewType, ViewInfo> _viewInfos;

        /// <summary>
        /// Holds the single Default group; Initialize places every navigation item into it.
        /// </summary>
        private readonly IDictionary<MultipleItemsPageGroupType, NavBarGroup> _navBarGroups = new Dictionary<MultipleItemsPageGroupType, NavBarGroup>
        {
            {
                MultipleItemsPageGroupType.Default, new NavBarGroup
                {
                    ImageType = ImageType.MultipleItemsPermissionEditor,
                    Text = Resources.Caption_Edit
                }
            }
        };

        private readonly INavBarManager _navBarManager;

        public MultipleAccessControlItemsView()
        {
            InitializeComponent();

            var navigationItemsTable = new NavigationItemsTable();

            _navBarManager = new NavigationTreeManager(_navigationTreeView, navigationItemsTable)
            {
                AllowPinned = false,
                UseTopLevelGroups = false
            };
            // The tree and the manager share one NavigationItemsTable, so items the manager adds
            // appear in the tree.
            _navigationTreeView.ViewModel = navigationItemsTable;

            // Overrides the true value set in InitializeComponent.
            _navigationTreeView.IsRootPanelVisible = false;

            // Must be set before the tables and Initialize, because Initialize writes into
            // ViewModel's maps and the grid ViewModelGenerator reads
            // ViewModel.AccessControlItemsTable when the view is created.
            ViewModel = new MultipleAccessControlItemsViewModel();

            _gridViewInfos = new Dictionary<MultipleItemsGridViewType, ViewInfo>
            {
               
                {MultipleItemsGridViewType.None, new ViewInfo()},
                {
                    MultipleItemsGridViewType.AccessControlItem, new ViewInfo
                    {
                        ViewGenerator = vm => new AccessControlItemsGridView{ViewModel = vm},
                        ViewModelGenerator = () => ViewModel.AccessControlItemsTable,
                        ImageType = ImageHelper.GetImageType(ResourceType.Icon),
                        Text = Resources.Caption_Import_access_control_items
                    }
                },
            };

            _viewInfos = new Dictionary<MultipleItemsViewType, ViewInfo>
            {
                {
                    MultipleItemsViewType.Details, new ViewInfo
                    {
                        ViewGenerator = vm =>
                            new ViewWrapper
                            {
                                View = new AccessControlItemEditorView{ViewModel = vm},
                                Caption = Resources.Caption_Details,
                                ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.CaptionOnly,
                                IsFormWrapper = false
                            },
                        ViewModelGenerator = () => new AccessControlItemEditorViewModel(ViewModel), 
                        ImageType = ImageType.DeviceClone, 
                        Text = Resources.Caption_Details,
                        IsEnabledDelegate = () => ViewModel.AccessControlItems.Count >= 0,
                        IsVisibleDelegate = () => ViewModel.AccessControlItems.Count >= 0
                    }
                },
               
            };

            // Runs only after both tables exist, since it iterates them.
            Initialize();

            ViewModelBinding += MultipleChannelView_ViewModelBinding;
            ViewModelUnbinding += MultipleChannelView_ViewModelUnbinding;
        }

        /// <summary>
        /// The getter casts base.ViewModel, so it throws InvalidCastException if any other view
        /// model type was assigned.
        /// </summary>
        public MultipleAccessControlItemsViewModel ViewModel
        {
            get => (MultipleAccessControlItemsViewModel) base.ViewModel;
            set => base.ViewModel = value;
        }

        IDialogViewModel IDialogView.DialogViewModel => ViewModel;

        /// <summary>
        /// No accept or cancel button is exposed; the footer buttons act through the command
        /// bindings made at binding time.
        /// </summary>
        System.Windows.Forms.IButtonControl IDialogView.AcceptButton => null;

        System.Windows.Forms.IButtonControl IDialogView.CancelButton => null;

        private void Initialize()
        {
            #region Grid Views

            foreach (var gridViewType in _gridViewInfos.Keys)
            {
                var viewInfo = _gridViewInfos[gridViewType];

                viewInfo.CreateView();

                _gridViewCollection.Controls.Add((System.Windows.Forms.Control) viewInfo.View);

                // Each grid view's view model must implement IValidatableGridViewModel, or this
                // cast throws InvalidCastException.
                ViewModel.GridViewModelMap[gridViewType] = (IValidatableGridViewModel) viewInfo.View.ViewModel;
            }

            #endregion

            #region Action Views

            foreach (var toolType in _viewInfos.Keys)
            {
                var viewInfo = _viewInfos[toolType];
                viewInfo.CreateView();
                _actionViewCollection.Controls.Add((System.Windows.Forms.Control) viewInfo.View);
                // Each action view's view model must derive from ChangeableViewModel, or this cast
                // throws.
                ViewModel.ViewModelMap[toolType] = (ChangeableViewModel) viewInfo.View.ViewModel;
            }

            #endregion

            #region Navigation

            _navBarManager.SuspendBind();

            // Clearing both lists first means a repeated call to Initialize replaces the groups
            // and items instead of duplicating them.
            _navBarManager.NavigationGroups.Clear();
            _navBarManager.NavigationItems.Clear();

            foreach (var keyValuePair in _navBarGroups)
            {
                _navBarManager.NavigationGroups.Add(keyValuePair.Value);
            }

            foreach (var keyValuePair in _viewInfos)
            {
                // Value carries the MultipleItemsViewType key; RespondStateChanged casts it back,
                // and the binding at 366 links it to ActiveViewType.
                var navigationItem = new NavBarItem
                {
                    Value = keyValuePair.Key,
                    ImageType = keyValuePair.Value.ImageType,
                    Text = keyValuePair.Value.Text,
                    Group = _navBarGroups[MultipleItemsPageGroupType.Default]
                };
                _navBarManager.NavigationItems.Add(navigationItem);
            }

            _navBarManager.ResumeBind();

            #endregion
        }

        private void MultipleChannelView_ViewModelBinding(object sender, System.EventArgs e)
        {
            ViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
            ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;
            ViewModel.StateChanged += ViewModel_StateChanged;

            // Ties the navigation manager's Value to ActiveViewType, so choosing a tree item
            // selects the matching action view.
            ControlBindings.AddNotifyPropertyChangedBinding(_navBarManager, m => m.Value, ViewModel, vm => vm.ActiveViewType);
            ControlBindings.AddCommandBinding(_apply, ViewModel, vm => vm.ApplyCommand);
            ControlBindings.AddCommandBinding(_ok, ViewModel, vm => vm.OkCommand);
            ControlBindings.AddCommandBinding(_cancel, ViewModel, vm => vm.CancelCommand);
            
            // Runs before the selection below so that the filter sees current IsEnabled and
            // IsVisible values; if no item qualifies, SelectedItem becomes null.
            RespondStateChanged();
            
            _navBarManager.SelectedItem = _navBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
        }

        private void MultipleChannelView_ViewModelUnbinding(object sender, System.EventArgs e)
        {
            // Drops the property and command bindings made in the binding handler.
            ControlBindings.Clear();
        }

        /// <summary>
        /// Recomputes each navigation item's visibility and enabled state from its ViewInfo
        /// delegates, where a missing delegate counts as true. If the current selection becomes
        /// hidden or disabled, it moves to the first usable item, or to null if none is usable.
        /// When nothing is selected, the selection is left unchanged.
        /// </summary>
        private void RespondStateChanged()
        {
            foreach (var navigationItem in _navBarManager.NavigationItems.Cast<NavBarItem>())
            {
                var viewType = (MultipleItemsViewType) navigationItem.Value;

                // Visibility
                navigationItem.IsVisible = _viewInfos[viewType].IsVisibleDelegate == null ||
                                           _viewInfos[viewType].IsVisibleDelegate?.Invoke() == true;

                // Enable
                navigationItem.IsEnabled = _viewInfos[viewType].IsEnabledDelegate == null ||
                                           _viewInfos[viewType].IsEnabledDelegate?.Invoke() == true;
            }

            if (_navBarManager.SelectedItem != null)
            {
                if(!_navBarManager.SelectedItem.IsVisible || !_navBarManager.SelectedItem.IsEnabled)
                    _navBarManager.SelectedItem = _navBarManager.NavigationItems.FirstOrDefault(x =>
                        x.IsEnabled && x.IsVisible);
            }

        }

        /// <summary>
        /// Shows the grid view for the requested type. It returns that view's view model to the
        /// event raiser through e.ViewModel, which is null when the ViewInfo has no view, and
        /// copies the ViewInfo text into the header.
        /// </summary>
        private void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<MultipleItemsGridViewType> e)
        {
            var view = _gridViewInfos[e.ViewType].View;

            _gridViewCollection.SelectedControl = (System.Windows.Forms.Control) view;
            e.ViewModel = view?.ViewModel;

            _header.Text = _gridViewInfos[e.ViewType].Text;

        }

        /// <summary>
        /// Shows the action view for the requested type and returns its view model through
        /// e.ViewModel, which is null if the ViewInfo holds no view.
        /// </summary>
        private void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<MultipleItemsViewType> e)
        {
            var viewInfo = _viewInfos[e.ViewType];

            var view = viewInfo.View;

            _actionViewCollection.SelectedControl = (System.Windows.Forms.Control) view;

            e.ViewModel = view?.ViewModel;
        }

        private void ViewModel_StateChanged(object sender, System.EventArgs e)
        {
            RespondStateChanged();
        }
    }
}

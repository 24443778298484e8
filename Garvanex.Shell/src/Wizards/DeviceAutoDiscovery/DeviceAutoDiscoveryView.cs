/*
 * Builds a device-discovery wizard dialog around one shared DeviceAutoDiscoveryViewModel. Two
 * dictionaries describe the pages (shown in ViewCollection1 and listed in the navigation bar) and
 * the grids (shown in ViewCollection2), and each entry knows how to create its view and view
 * model. The constructor fills these descriptors, then Initialize creates every view, registers
 * its view model in the shared model's maps and builds the navigation items. On load, the view
 * subscribes to the model's events and binds controls to it. From then on, the model decides which
 * page and grid are active, and the event handlers show the matching control and hand its view
 * model back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.ChannelSettings;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.DeviceParameters;
using Garvanex.Views;
using Garvanex.Views.Grids;
using CentralServer;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
    public partial class DeviceAutoDiscoveryView : NavigatableDialogControlBase, IDialogView
    {
        #region Private readonly members

        /// <summary>
        /// Navigation groups keyed by group type; the constructor fills only Default, and
        /// Initialize puts every navigation item into that group.
        /// </summary>
        private readonly IDictionary<DeviceAutoDiscoveryPageGroupType, NavBarGroup> _navBarGroups =
            new Dictionary<DeviceAutoDiscoveryPageGroupType, NavBarGroup>();

        /// <summary>
        /// Grid descriptors: their views go into ViewCollection2 and get no navigation item, so
        /// only ActiveGridViewChanged can bring one forward.
        /// </summary>
        private readonly Dictionary<DeviceAutoDiscoveryGridViewType, ViewInfo> _gridViewInfos;

        /// <summary>
        /// Page descriptors: each gets a navigation item whose Value is its key, and
        /// RespondStateChanged reads their delegates to show or enable those items.
        /// </summary>
        private readonly Dictionary<DeviceAutoDiscoveryViewType, ViewInfo> _viewInfos;
        #endregion

        public DeviceAutoDiscoveryView()
        {
            InitializeComponent();

            // Lets Cancel be clicked without first validating the focused control, so invalid
            // input on a page cannot block leaving the dialog.
            _cancelButton.CausesValidation = false;
            // Must be set before Initialize runs, because the generator lambdas below read
            // ViewModel when they are invoked, not when they are declared.
            ViewModel = new DeviceAutoDiscoveryViewModel();
            _navBarGroups[DeviceAutoDiscoveryPageGroupType.Default] = new NavBarGroup {
                ImageType = ImageType.BorderFrame,
                Text = Properties.Resources.DeviceAutoDiscoveryView_NavBarGroup_Text,
            };
            _gridViewInfos = new Dictionary<DeviceAutoDiscoveryGridViewType, ViewInfo> {
                { DeviceAutoDiscoveryGridViewType.DiscoveredDevices, new ViewInfo {
                        ViewGenerator = (vm) =>
                            new ViewWrapper {
                                View = new FoundDevicesGridView((FoundDevicesGridViewModel)vm),
                                Caption = Properties.Resources.DeviceAutoDiscoveryView_DiscoveredDevices_Caption,
                                ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Complete,
                                IsFormWrapper = false,
                            },
                        ViewModelGenerator = () => {
                            // The generator also stores the new grid model on the shared model's
                            // property; Initialize additionally records it in GridViewModelMap.
                            ViewModel.FoundDevicesGridViewModel = new FoundDevicesGridViewModel(ViewModel);
                            return ViewModel.FoundDevicesGridViewModel;
                        },
                        ImageType = ImageType.Computer,
                        Text = Properties.Resources.DeviceAutoDiscoveryView_DiscoveredDevices_Text
                    }
                },
                { DeviceAutoDiscoveryGridViewType.Channels, new ViewInfo {
                        ViewGenerator = (vm) =>
                            new ViewWrapper {
                                View = new ChannelsGridView((ChannelsGridViewModel)vm),
                                Caption = Properties.Resources.DeviceAutoDiscoveryView_Channels_Caption,
                                ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Complete,
                                IsFormWrapper = false,
                            },
                        ViewModelGenerator = () => {
                            ViewModel.ChannelsGridViewModel = new ChannelsGridViewModel(ViewModel);
                            return ViewModel.ChannelsGridViewModel;
                        },
                        ImageType = ImageHelper.GetImageType(ResourceType.Component),
                        Text = Properties.Resources.DeviceAutoDiscoveryView_Channels_Text
                    }
                },
            };

            // DeviceParameters has no visibility or enabled delegates, so it always counts as
            // visible and enabled; ChannelSettings counts as visible and enabled only while
            // FoundChannels is non-empty.
            _viewInfos = new Dictionary<DeviceAutoDiscoveryViewType, ViewInfo> {
                { DeviceAutoDiscoveryViewType.DeviceParameters, new ViewInfo {
                        ViewGenerator = (vm) =>
                            new ViewWrapper {
                                View = new DeviceParametersView((DeviceParametersViewModel)vm),
                                Caption = Properties.Resources.DeviceAutoDiscoveryView_DeviceParameters_Caption,
                                ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.ControlPanel,
                                IsFormWrapper = false,
                            },
                        ImageType = ImageHelper.GetImageType(ResourceType.Workstation),
                        Text = Properties.Resources.DeviceAutoDiscoveryView_DeviceParameters_Text,
                        ViewModelGenerator = () => { return new DeviceParametersViewModel(ViewModel); }
                    }
                },
                { DeviceAutoDiscoveryViewType.ChannelSettings, new ViewInfo {
                        ViewGenerator = (vm) =>
                            new ViewWrapper {
                                View = new ChannelsView((ChannelsViewModel)vm),
                                Caption = Properties.Resources.DeviceAutoDiscoveryView_ChannelSettings_Caption,
                                ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.ControlPanel,
                                IsFormWrapper = false,
                            },
                        ViewModelGenerator = () => { return new ChannelsViewModel(ViewModel); },
                        ImageType = ImageHelper.GetImageType(ResourceType.Component),
                        Text = Properties.Resources.DeviceAutoDiscoveryView_ChannelSettings_Text,
                        IsVisibleDelegate = () => ViewModel.FoundChannels.Count > 0,
                        IsEnabledDelegate = () => ViewModel.FoundChannels.Count > 0,
                    }
                },
            };

            // Runs last because it iterates both descriptor dictionaries and calls generators that
            // rely on ViewModel.
            Initialize();
        }

        #region Public properties

        public DeviceAutoDiscoveryViewModel ViewModel { get; private set; }

        /// <summary>
        /// Assignments are ignored; the view model created in the constructor stays for the view's
        /// lifetime.
        /// </summary>
        object IView.ViewModel
        {
            get => ViewModel;
            set { }
        }

        IDialogViewModel IDialogView.DialogViewModel
        {
            get => ViewModel;
        }

        /// <summary>
        /// No accept button is reported; _okButton reaches OkCommand only through its command
        /// binding.
        /// </summary>
        IButtonControl IDialogView.AcceptButton
        {
            get => null;
        }

        IButtonControl IDialogView.CancelButton
        {
            get => _cancelButton;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Subscribed in BindViewModel, so state changes are handled only after OnLoad.
        /// </summary>
        private void ViewModel_StateChanged(object sender, EventArgs e)
        {
            RespondStateChanged();
        }

        /// <summary>
        /// A missing delegate counts as true. For example, with FoundChannels.Count at 0,
        /// ChannelSettings becomes hidden and disabled; if it was selected, the selection moves to
        /// the first item that is both enabled and visible (DeviceParameters). If no item
        /// qualifies, the selection becomes null.
        /// </summary>
        private void RespondStateChanged()
        {
            foreach (var navBarItem in NavBarManager.NavigationItems.Cast<NavBarItem>()) {
                // Every item was added by Initialize with a DeviceAutoDiscoveryViewType key, so
                // this cast and the _viewInfos lookups find a match.
                var viewType = (DeviceAutoDiscoveryViewType)navBarItem.Value;
                navBarItem.IsVisible = _viewInfos[viewType].IsVisibleDelegate == null || _viewInfos[viewType].IsVisibleDelegate();
                navBarItem.IsEnabled = _viewInfos[viewType].IsEnabledDelegate == null || _viewInfos[viewType].IsEnabledDelegate();
            }

            if (NavBarManager.SelectedItem != null) {
                if (!NavBarManager.SelectedItem.IsVisible || !NavBarManager.SelectedItem.IsEnabled) {
                    NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer there is no running model to bind to, so binding and selection are
            // skipped.
            if (DesignMode) {
                return;
            }

            // Order matters. Binding first lets the selection below reach ActiveViewType through
            // the binding. Updating state before selecting keeps hidden or disabled pages from
            // being chosen.
            BindViewModel();
            RespondStateChanged();

            NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
        }

        private void BindViewModel()
        {
            ViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
            ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;
            ViewModel.StateChanged += ViewModel_StateChanged;

            // Links NavBarManager.Value to ViewModel.ActiveViewType, with both update modes set to
            // OnPropertyChanged, so choosing a navigation item sets the active page type.
            ControlBindings.AddNotifyPropertyChangedBinding<Controls.NavBar.NavigationTree.NavigationTreeManager, object, DeviceAutoDiscoveryViewModel, DeviceAutoDiscoveryViewType>(
                NavBarManager, x => x.Value,
                ViewModel, x => x.ActiveViewType,
                null, null,
                ControlUpdateMode.OnPropertyChanged, ControlUpdateMode.OnPropertyChanged);

            ControlBindings.AddCommandBinding(_buttonStart, ViewModel.StartScanCommand, commandParameter:false);
            ControlBindings.AddCommandBinding(_buttonStop, ViewModel.CancelScanCommand);
            ControlBindings.AddCommandBinding(_okButton, ViewModel.OkCommand);
            ControlBindings.AddCommandBinding(_cancelButton, ViewModel.CancelCommand);

            ControlBindings.AddBinding(_progressBar, x => x.EditValue, ViewModel, x => x.Progress);
            ControlBindings.AddBinding(_labelInfo1, x => x.Text, ViewModel, x => x.Info);

            // While a scan runs, the start row is swapped for the progress row holding the stop
            // button, progress bar and label.
            ControlBindings.AddActionBinding(this, ViewModel, x => x.IsSearching,
                (v, vm) => {
                    using (this.NoRedraw()) {
                        _startButtonTableLayout.Visible = !vm.IsSearching;
                        _progressTableLayout.Visible = vm.IsSearching;
                        _progressTableLayout.AutoSize = false;
                        _progressTableLayout.AutoSize = true; // This prevents the form from stretching.
                    }
                });
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type with no descriptor; a null view clears the
        /// selected control and returns a null view model.
        /// </summary>
        private void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<DeviceAutoDiscoveryGridViewType> e)
        {
            var view = _gridViewInfos[e.ViewType].View;

            ViewCollection2.SelectedControl = (Control)view;
            e.ViewModel = view?.ViewModel;
        }

        /// <summary>
        /// The header takes the page descriptor's Text, and the page's view model is passed back to
        /// the caller through the event args.
        /// </summary>
        private void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<DeviceAutoDiscoveryViewType> e)
        {
            var view = _viewInfos[e.ViewType].View;

            ViewCollection1.SelectedControl = (Control)view;
            _header.Text = _viewInfos[e.ViewType].Text;
            e.ViewModel = view?.ViewModel;
        }

        /// <summary>
        /// Called once from the constructor; it creates every view eagerly, so all pages and grids
        /// exist before any is shown.
        /// </summary>
        private void Initialize()
        {
            #region Initializing _gridViewInfos

            foreach (var wizardGridViewType in _gridViewInfos.Keys) {
                var viewInfo = _gridViewInfos[wizardGridViewType];
                viewInfo.CreateView();
                ViewCollection2.Controls.Add((Control)viewInfo.View);
                // The cast requires each grid view model to implement IValidatableGridViewModel,
                // otherwise construction fails with InvalidCastException.
                ViewModel.GridViewModelMap[wizardGridViewType] = (IValidatableGridViewModel)viewInfo.View.ViewModel; // CreateView sets ViewModel.
            }
            #endregion

            #region Initializing _viewInfos
            foreach (var viewType in _viewInfos.Keys) {
                var viewInfo = _viewInfos[viewType];
                viewInfo.CreateView();
                ViewCollection1.Controls.Add((Control)viewInfo.View);
                // Each page view model must derive from DeviceAutoDiscoveryPageViewModel for this
                // cast to succeed.
                ViewModel.ViewModelMap[viewType] = (DeviceAutoDiscoveryPageViewModel)viewInfo.View.ViewModel; // CreateView sets ViewModel.
            }
            #endregion

            #region Initializing NavBarManager.NavigationItems

            // Binding is suspended while groups and items are cleared and rebuilt, and resumed
            // once the lists are complete.
            NavBarManager.SuspendBind();
            NavBarManager.NavigationGroups.Clear();
            NavBarManager.NavigationItems.Clear();

            foreach (var navBarGroup in _navBarGroups) {
                NavBarManager.NavigationGroups.Add(navBarGroup.Value);
            }

            // Items are created only for pages, never for grids; their Value carries the page type
            // used by RespondStateChanged and the ActiveViewType binding.
            foreach (var pageType in _viewInfos) {
                var item = new NavBarItem {
                    Value = pageType.Key,
                    ImageType = pageType.Value.ImageType,
                    Text = pageType.Value.Text,
                    Group = _navBarGroups[DeviceAutoDiscoveryPageGroupType.Default],
                };
                NavBarManager.NavigationItems.Add(item);
            }
            NavBarManager.ResumeBind(true);
            #endregion
        }
        #endregion
    }
}

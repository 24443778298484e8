/*
 * Hosts a multi-page copy-devices dialog: a nav bar picks which page view is shown in
 * ViewCollection1, while ViewCollection2 holds the device and channel grid views. Assigning
 * ViewModel runs Initialize, which builds each page and grid through its ViewInfo factories,
 * records their view models in the main view model's maps and fills the nav bar with one item per
 * page. OnLoad then subscribes to view model events and binds the nav bar and the OK/Cancel
 * buttons. Active-view events swap the shown control, and StateChanged recomputes which nav items
 * are visible and enabled. ViewModel must be set before the control loads, because OnLoad
 * dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using static Garvanex.Controls.UserControls.GarvanexViewHeaderControl;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.Wizards.CopyDevices.Grids;
using Garvanex.Shell.Views.Wizards.CopyDevices.Pages.AddDevices;
using Garvanex.Shell.Views.Wizards.CopyDevices.Pages.ChannelSettings;
using Garvanex.Shell.Views.Wizards.CopyDevices.Pages.DeviceParameters;
using Garvanex.Views;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices
{
    public class CopyMultipleDeviceView : NavigatableDialogControlBase, IDialogView
    {
        /// <summary>
        /// Only the Default group is registered, and Initialize puts every nav item into it.
        /// </summary>
        private readonly IDictionary<MultipleDevicesPageGroupType, NavBarGroup> _navBarGroups = new Dictionary<MultipleDevicesPageGroupType, NavBarGroup>();
        /// <summary>
        /// Grid views shown in ViewCollection2, keyed by grid type; their view models are also
        /// stored on the main view model's DevicesGridViewModel and ChannelsGridViewModel
        /// properties.
        /// </summary>
        private readonly Dictionary<MultipleDeviceGridViewType, ViewInfo> _gridViewInfos;
        /// <summary>
        /// Page views shown in ViewCollection1; Initialize creates one nav item per entry, using
        /// the key as the item's Value.
        /// </summary>
        private readonly Dictionary<MultipleDeviceViewType, ViewInfo> _viewInfos;
        private CopyMultipleDeviceViewModel _viewModel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only factories are built here, and no view exists yet; the lambdas read ViewModel when
        /// they are invoked, so they use the instance assigned later through the property.
        /// </summary>
        public CopyMultipleDeviceView()
        {
            InitializeComponent();
            _okButton.Text = Properties.Resources.MultipleDeviceView_OkButtonText;
            _cancelButton.Text = Properties.Resources.MultipleDeviceView_CancelButtonText;
            _navBarGroups.Add(MultipleDevicesPageGroupType.Default, new NavBarGroup {ImageType = ImageType.BlackSheetData, Text = Properties.Resources.MultipleDeviceView_NavBarGroupViewModel_Text});


            _gridViewInfos = new Dictionary<MultipleDeviceGridViewType, ViewInfo>
            {
                {
                    MultipleDeviceGridViewType.Device, new ViewInfo
                    {
                        ViewGenerator = vm => new DevicesGridView {ViewModel = vm},
                        ViewModelGenerator = () =>
                        {
                            // The generator both stores the new grid view model on the parent view
                            // model and returns it, so the parent can reach it by property as well
                            // as through GridViewModelMap.
                            ViewModel.DevicesGridViewModel = new DevicesGridViewModel(ViewModel);
                            return ViewModel.DevicesGridViewModel;
                        },
                        ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.Device),
                        Text = Properties.Resources.MultipleDeviceView_Device_Text
                    }
                },
                {
                    MultipleDeviceGridViewType.Channel, new ViewInfo
                    {
                        ViewGenerator = vm => new ChannelsGridView {ViewModel = vm},
                        ViewModelGenerator = () =>
                        {
                            ViewModel.ChannelsGridViewModel = new ChannelsGridViewModel(ViewModel);
                            return ViewModel.ChannelsGridViewModel;
                        },
                        ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.Channel),
                        Text = Properties.Resources.MultipleDeviceView_Channel_Text
                    }
                }
            };
            _viewInfos = new Dictionary<MultipleDeviceViewType, ViewInfo>
            {
                {
                    MultipleDeviceViewType.AddDevices, new ViewInfo
                    {
                        ViewGenerator = vm => new ViewWrapper
                        {
                            View = new AddDevicesView((AddDevicesViewModel) vm),
                            Caption = Properties.Resources.CopyDeviceView_AddDevices_Caption,
                            ViewHeaderControlMode = ViewHeaderControlMode.ErrorsAndWarnings,
                            IsFormWrapper = false
                        },
                        ViewModelGenerator = () => new AddDevicesViewModel(ViewModel),
                        ImageType = ImageType.WizardSheetEdited,
                        Text = Properties.Resources.MultipleDeviceViewType_AddDevices_Text,
                    }
                },
                {
                    MultipleDeviceViewType.DeviceParameters, new ViewInfo
                    {
                        ViewGenerator = vm => new ViewWrapper
                        {
                            View = new DeviceParametersView {ViewModel = vm},
                            Caption = Properties.Resources.MultipleDeviceView_DeviceParameters_Caption,
                            ViewHeaderControlMode = ViewHeaderControlMode.ErrorsOnly,
                            IsFormWrapper = false
                        },
                        ViewModelGenerator = () => new DeviceParametersViewModel(ViewModel),
                        ImageType = ImageType.Jar,
                        Text = Properties.Resources.MultipleDeviceView_DeviceParameters_Text,
                        IsEnabledDelegate = () => ViewModel.DeviceGridItems.Count > 0,
                        IsVisibleDelegate = () => ViewModel.DeviceGridItems.Count > 0,
                    }
                },
                {
                    MultipleDeviceViewType.ChannelSettings, new ViewInfo
                    {
                        ViewGenerator = vm => new ViewWrapper
                        {
                            View = new ChannelsView((ChannelsViewModel)vm),
                            Caption = Properties.Resources.MultipleDeviceView_ChannelSettings_Caption,
                            ViewHeaderControlMode = ViewHeaderControlMode.ErrorsOnly,
                            IsFormWrapper = false
                        },
                        ViewModelGenerator = () => new ChannelsViewModel(ViewModel),
                        ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.Channel),
                        Text = Properties.Resources.MultipleDeviceView_ChannelSettings_Text,
                        IsEnabledDelegate = () => ViewModel.ChannelGridItems.Count > 0,
                        IsVisibleDelegate = () => ViewModel.ChannelGridItems.Count > 0,
                    }
                }
            };
        }

        /// <summary>
        /// gets or sets the view model
        /// </summary>
        public CopyMultipleDeviceViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                // Initialize runs right after the field is set, so the ViewInfo generators already
                // see this instance through ViewModel.
                _viewModel = value;
                Initialize();
            }
        }

        #region IView implementation

        /// <summary>
        /// IView.ViewModel implementation 
        /// </summary>
        object IView.ViewModel
        {
            get { return ViewModel; }
            // Assignments through the interface are ignored; only the typed ViewModel property
            // sets the view model and triggers Initialize.
            set { }
        }

        #endregion

        #region IDialogView implementation

        /// <summary>
        /// IDialogView.DialogViewModel implementation
        /// </summary>
        /// <returns>instance of DialogViewModel or derived class</returns>
        IDialogViewModel IDialogView.DialogViewModel
        {
            get { return ViewModel; }
        }

        /// <summary>
        /// IDialogView.AcceptButton implementation 
        /// </summary>
        /// <remarks>this should return the AcceptButton of the form in your derived class (if you have one)</remarks>
        IButtonControl IDialogView.AcceptButton
        {
            // No accept button is exposed through the interface; the OK button is driven by
            // command binding in BindViewModel instead.
            get { return null; }
        }

        /// <summary>
        /// IDialogView.CancelButton implementation 
        /// </summary>
        /// <remarks>this should return the CancelButton of the form in your derived class (if you have one)</remarks>
        IButtonControl IDialogView.CancelButton
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Each nav item's Value is cast back to MultipleDeviceViewType to find its ViewInfo; a
        /// missing delegate counts as visible or enabled. Example: with zero channel rows,
        /// ChannelSettings becomes hidden and disabled, while AddDevices, which has no delegates,
        /// stays available.
        /// </summary>
        private void RespondStateChanged()
        {
            foreach (var item in NavBarManager.NavigationItems.Cast<NavBarItem>())
            {
                var viewType = (MultipleDeviceViewType) item.Value;
                item.IsVisible = _viewInfos[viewType].IsVisibleDelegate == null || _viewInfos[viewType].IsVisibleDelegate.Invoke();
                item.IsEnabled = _viewInfos[viewType].IsEnabledDelegate == null || _viewInfos[viewType].IsEnabledDelegate.Invoke();
            }

            //should also update current selection if no is no longer enabled or visible
            if (NavBarManager.SelectedItem != null && (!NavBarManager.SelectedItem.IsVisible || !NavBarManager.SelectedItem.IsEnabled))
                NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
        }

        /// <summary>
        /// Binding comes first so the selection set below reaches ActiveViewType;
        /// RespondStateChanged runs before selecting so pages hidden by empty grids are skipped.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            BindViewModel();
            RespondStateChanged();
            NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
        }

        /// <summary>
        /// binds viewmodel
        /// </summary>
        private void BindViewModel()
        {
            ViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
            ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;
            ViewModel.StateChanged += ViewModel_StateChanged;
            // Links the nav bar's Value, which holds the MultipleDeviceViewType set on each item,
            // to the view model's ActiveViewType.
            ControlBindings.AddNotifyPropertyChangedBinding(NavBarManager, x => x.Value, ViewModel, x => x.ActiveViewType);

            // With this option each button is disabled while its command binding is invalid.
            ControlBindings.AddCommandBinding(_okButton, ViewModel.OkCommand, BindingOptions.DisableControlWhenBindingIsInvalid);
            ControlBindings.AddCommandBinding(_cancelButton, ViewModel.CancelCommand, BindingOptions.DisableControlWhenBindingIsInvalid);
        }

        #region Event Responders

        private void ViewModel_StateChanged(object sender, EventArgs e)
        {
            RespondStateChanged();
        }

        #endregion

        /// <summary>
        /// Besides showing the grid control, the handler reports the view's view model back through
        /// the event args; the null-conditional leaves it null when no view was created. The header
        /// shows the grid type's text.
        /// </summary>
        private void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<MultipleDeviceGridViewType> e)
        {
            var curView = _gridViewInfos[e.ViewType].View;
            ViewCollection2.SelectedControl = (Control) curView;
            e.ViewModel = curView?.ViewModel;
            _header.Text = _gridViewInfos[e.ViewType].Text;
        }

        /// <summary>
        /// Same pattern as the grid handler, for pages in ViewCollection1, but the header text is
        /// left unchanged.
        /// </summary>
        private void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<MultipleDeviceViewType> e)
        {
            var curView = _viewInfos[e.ViewType].View;
            ViewCollection1.SelectedControl = (Control) curView;
            e.ViewModel = curView?.ViewModel;
        }

        /// <summary>
        /// Grid views are created before page views, and each view model is cast when stored; a
        /// generator returning a type that does not fit IValidatableGridViewModel or
        /// MultipleDevicesPageViewModel throws InvalidCastException here.
        /// </summary>
        private void Initialize()
        {
            foreach (var viewType in _gridViewInfos.Keys)
            {
                var viewInfo = _gridViewInfos[viewType];
                viewInfo.CreateView();
                ViewCollection2.Controls.Add((Control) viewInfo.View);
                // The indexer assignment overwrites an existing entry for the key instead of
                // throwing on a duplicate.
                ViewModel.GridViewModelMap[viewType] = (IValidatableGridViewModel) viewInfo.View.ViewModel;
            }

            foreach (var viewType in _viewInfos.Keys)
            {
                var viewInfo = _viewInfos[viewType];
                viewInfo.CreateView();
                ViewCollection1.Controls.Add((Control) viewInfo.View);
                ViewModel.ViewModelMap[viewType] = (MultipleDevicesPageViewModel) viewInfo.View.ViewModel;

            }

            // SuspendBind and ResumeBind bracket the clear-and-refill, so the nav bar is rebound
            // once after all groups and items are in place.
            NavBarManager.SuspendBind();
            // Clearing first leaves only the groups and items built below, so a repeated
            // Initialize does not duplicate nav entries.
            NavBarManager.NavigationGroups.Clear();
            NavBarManager.NavigationItems.Clear();

            foreach (var item in _navBarGroups)
                NavBarManager.NavigationGroups.Add(item.Value);

            foreach (var item in _viewInfos)
            {
                // Visibility and enabled state are not set here; RespondStateChanged sets them
                // from the page's delegates during OnLoad and after each StateChanged.
                var newItem = new NavBarItem
                {
                    Value = item.Key,
                    ImageType = item.Value.ImageType,
                    Text = item.Value.Text,
                    Group = _navBarGroups[MultipleDevicesPageGroupType.Default]
                };

                NavBarManager.NavigationItems.Add(newItem);
            }

            NavBarManager.ResumeBind();
        }



        #region Designer Stuff

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyMultipleDeviceView));
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
            this.InnerSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // InnerSplitContainer
            // 
            resources.ApplyResources(this.InnerSplitContainer, "InnerSplitContainer");
            // 
            // ViewCollection1
            // 
            resources.ApplyResources(this.ViewCollection1, "ViewCollection1");
            // 
            // ViewCollection2
            // 
            resources.ApplyResources(this.ViewCollection2, "ViewCollection2");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            // 
            // CopyMultipleDeviceView
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CopyMultipleDeviceView";
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
            this.InnerSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



        #endregion
    }
}

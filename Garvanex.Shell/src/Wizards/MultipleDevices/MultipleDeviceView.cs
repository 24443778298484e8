/*
 * Builds a dialog that steps through pages for setting up several devices at once. The constructor
 * creates the view model, fills two ViewInfo tables (grid views shown in ViewCollection2 and pages
 * shown in ViewCollection1) and calls Initialize, which creates every view up front and adds one
 * nav bar item per page. OnLoad then wires the view model's events and bindings. The view model
 * reports which page or grid to show, and this view swaps in the matching control and hands back
 * its view model. StateChanged re-evaluates which pages may be shown and selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Grids;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.AddDevices;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.ChannelSettings;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.DeviceParameters;
using Garvanex.Views;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices;

public class MultipleDeviceView : NavigatableDialogControlBase, IDialogView
{
    #region Private

    /// <summary>
    /// Only the Default group is ever added, and Initialize puts every nav item in it, so looking
    /// up any other group type would throw.
    /// </summary>
    private readonly IDictionary<MultipleDevicesPageGroupType, NavBarGroup> _navBarGroups = new Dictionary<MultipleDevicesPageGroupType, NavBarGroup>();
    /// <summary>
    /// These grid views are never listed in the nav bar. They are switched only through
    /// ActiveGridViewChanged.
    /// </summary>
    private readonly Dictionary<MultipleDeviceGridViewType, ViewInfo> _gridViewInfos;
    /// <summary>
    /// Each key becomes a nav item whose Value is that key, which RespondStateChanged later casts
    /// back to MultipleDeviceViewType.
    /// </summary>
    private readonly Dictionary<MultipleDeviceViewType, ViewInfo> _viewInfos;
    private IContainer components;

    #endregion

    public MultipleDeviceView()
    {
        InitializeComponent();

        _okButton.Text = Resources.MultipleDeviceView_OkButtonText;
        _cancelButton.Text = Resources.MultipleDeviceView_CancelButtonText;

        // This must be assigned before the ViewInfo tables are built and before Initialize runs,
        // because the generator lambdas and Initialize both read ViewModel.
        ViewModel = new MultipleDeviceViewModel();

        _navBarGroups.Add(MultipleDevicesPageGroupType.Default, new NavBarGroup
        {
            ImageType = ImageType.WIZARD,
            Text = Resources.MultipleDeviceView_NavBarGroupViewModel_Text
        });

        _gridViewInfos = new Dictionary<MultipleDeviceGridViewType, ViewInfo>
        {
            {
                MultipleDeviceGridViewType.Device,
                new ViewInfo
                {
                    ViewGenerator = vm => new DevicesGridView { ViewModel = vm },
                    ViewModelGenerator = () =>
                    {
                        // The new grid view model is stored on the parent view model as well as
                        // returned, so the parent holds the same instance that Initialize
                        // registers in GridViewModelMap.
                        ViewModel.DevicesGridViewModel = new DevicesGridViewModel(ViewModel);
                        return ViewModel.DevicesGridViewModel;
                    },
                    ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.MultipleDevicesDevice),
                    Text = Resources.MultipleDeviceView_Device_Text
                }
            },
            {
                MultipleDeviceGridViewType.Channel,
                new ViewInfo
                {
                    ViewGenerator = vm => new ChannelsGridView { ViewModel = vm },
                    ViewModelGenerator = () =>
                    {
                        ViewModel.ChannelsGridViewModel = new ChannelsGridViewModel(ViewModel);
                        return ViewModel.ChannelsGridViewModel;
                    },
                    ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.MultipleDevicesChannel),
                    Text = Resources.MultipleDeviceView_Channel_Text
                }
            }
        };

        // AddDevices has no delegates, and RespondStateChanged treats a null delegate as true, so
        // that page is always visible and enabled. DeviceParameters and ChannelSettings appear
        // only while Devices or Channels is non-empty.
        _viewInfos = new Dictionary<MultipleDeviceViewType, ViewInfo>
        {
            {
                MultipleDeviceViewType.AddDevices,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new AddDevicesView((AddDevicesViewModel) vm),
                        Caption = Resources.MultipleDeviceView_AddDevices_Caption,
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Left,
                        IsFormWrapper = false
                    },
                    ImageType = ImageType.INTERFACE_UNIT,
                    Text = Resources.MultipleDeviceViewType_AddDevices_Text,
                    ViewModelGenerator = () => new AddDevicesViewModel(ViewModel)
                }
            },
            {
                MultipleDeviceViewType.DeviceParameters,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new DeviceParametersView { ViewModel = vm },
                        Caption = Resources.MultipleDeviceView_DeviceParameters_Caption,
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Center,
                        IsFormWrapper = false
                    },
                    ViewModelGenerator = () => new DeviceParametersViewModel(ViewModel),
                    ImageType = ImageType.MAIL_TO,
                    Text = Resources.MultipleDeviceView_DeviceParameters_Text,
                    IsEnabledDelegate = () => ViewModel.Devices.Count > 0,
                    IsVisibleDelegate = () => ViewModel.Devices.Count > 0
                }
            },
            {
                MultipleDeviceViewType.ChannelSettings,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new ChannelsView((ChannelsViewModel) vm),
                        Caption = Resources.MultipleDeviceView_ChannelSettings_Caption,
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Center,
                        IsFormWrapper = false
                    },
                    ViewModelGenerator = () => new ChannelsViewModel(ViewModel),
                    ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.MultipleDevicesChannel),
                    Text = Resources.MultipleDeviceView_ChannelSettings_Text,
                    IsEnabledDelegate = () => ViewModel.Channels.Count > 0,
                    IsVisibleDelegate = () => ViewModel.Channels.Count > 0
                }
            }
        };

        Initialize();
    }

    #region Public

    public MultipleDeviceViewModel ViewModel { get; private set; }

    /// <summary>
    /// The setter ignores assignments, so the view model created in the constructor stays in place
    /// for the life of the view.
    /// </summary>
    object IView.ViewModel
    {
        get => ViewModel;
        set { }
    }

    IDialogViewModel IDialogView.DialogViewModel => ViewModel;

    /// <summary>
    /// No accept or cancel button is exposed to the host. The ok and cancel buttons act only
    /// through the command bindings made in BindViewModel.
    /// </summary>
    IButtonControl IDialogView.AcceptButton => null;

    IButtonControl IDialogView.CancelButton => null;

    #endregion

    #region Private

    /// <summary>
    /// For example, if Devices drops from one to zero while DeviceParameters is selected, that item
    /// becomes hidden and disabled. Selection then moves to the first item still enabled and
    /// visible, here AddDevices. If no item qualifies, FirstOrDefault yields null and the selection
    /// is cleared.
    /// </summary>
    private void RespondStateChanged()
    {
        foreach (var item in NavBarManager.NavigationItems.Cast<NavBarItem>())
        {
            // The cast holds because Initialize sets each item's Value to its
            // MultipleDeviceViewType key.
            var viewType = (MultipleDeviceViewType) item.Value;
            item.IsVisible = _viewInfos[viewType].IsVisibleDelegate == null || _viewInfos[viewType].IsVisibleDelegate();
            item.IsEnabled = _viewInfos[viewType].IsEnabledDelegate == null || _viewInfos[viewType].IsEnabledDelegate();
        }

        if (NavBarManager.SelectedItem != null && (!NavBarManager.SelectedItem.IsVisible || !NavBarManager.SelectedItem.IsEnabled))
        {
            NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
        }
    }

    /// <summary>
    /// Events are subscribed only at load, so state changes raised before then do not reach these
    /// handlers. RespondStateChanged runs before the first selection so that hidden pages are
    /// skipped.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        BindViewModel();

        RespondStateChanged();

        // Unlike RespondStateChanged, which only replaces an invalid selection, this always picks
        // the first usable item.
        NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
    }

    private void BindViewModel()
    {
        ViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
        ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;

        ViewModel.StateChanged += ViewModel_StateChanged;

        // Both directions update on property change. Picking a nav item sets ActiveViewType, and
        // setting ActiveViewType moves the nav bar selection.
        ControlBindings.AddNotifyPropertyChangedBinding(
            NavBarManager,
            x => x.Value,
            ViewModel,
            x => x.ActiveViewType,
            null,
            null,
            ControlUpdateMode.OnPropertyChanged,
            ControlUpdateMode.OnPropertyChanged);

        ControlBindings.AddCommandBinding(
            _okButton,
            ViewModel.OkCommand,
            BindingOptions.SetControlVisible,
            null);

        ControlBindings.AddCommandBinding(
            _cancelButton,
            ViewModel.CancelCommand,
            BindingOptions.SetControlVisible,
            null);
    }

    private void ViewModel_StateChanged(object sender, EventArgs e)
    {
        RespondStateChanged();
    }

    /// <summary>
    /// The view shown is the instance created in Initialize. If it is null, the event gets a null
    /// view model and the selected control is cleared.
    /// </summary>
    private void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<MultipleDeviceGridViewType> e)
    {
        var view = _gridViewInfos[e.ViewType].View;

        ViewCollection2.SelectedControl = (Control) view;
        e.ViewModel = view?.ViewModel;
        // Grid switches also retitle the header. Page switches do not, because each page's
        // ViewWrapper carries its own caption.
        _header.Text = _gridViewInfos[e.ViewType].Text;
    }

    /// <summary>
    /// The view model receives the page's view model back through the event args, so both sides
    /// refer to the same instance.
    /// </summary>
    private void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<MultipleDeviceViewType> e)
    {
        var view = _viewInfos[e.ViewType].View;

        ViewCollection1.SelectedControl = (Control) view;
        e.ViewModel = view?.ViewModel;
    }

    /// <summary>
    /// Every view is created once here rather than on first display. Each view's view model is
    /// registered in the parent's maps by type, so the parent can reach a page or grid view model
    /// without going through the view.
    /// </summary>
    private void Initialize()
    {
        foreach (var viewType in _gridViewInfos.Keys)
        {
            var viewInfo = _gridViewInfos[viewType];

            viewInfo.CreateView();

            ViewCollection2.Controls.Add((Control) viewInfo.View);

            // This cast throws if a grid generator returns a view model that does not implement
            // IValidatableGridViewModel.
            ViewModel.GridViewModelMap[viewType] = (IValidatableGridViewModel) viewInfo.View.ViewModel;
        }

        foreach (var viewType in _viewInfos.Keys)
        {
            var viewInfo = _viewInfos[viewType];

            viewInfo.CreateView();

            ViewCollection1.Controls.Add((Control) viewInfo.View);

            ViewModel.ViewModelMap[viewType] = (MultipleDevicesPageViewModel) viewInfo.View.ViewModel;
        }

        // Groups and items are cleared first, so after construction the nav bar holds exactly the
        // entries added below.
        NavBarManager.SuspendBind();

        NavBarManager.NavigationGroups.Clear();
        NavBarManager.NavigationItems.Clear();

        foreach (var item in _navBarGroups)
        {
            NavBarManager.NavigationGroups.Add(item.Value);
        }

        // Items follow the enumeration order of _viewInfos, which for this insert-only dictionary
        // matches declaration order. That makes AddDevices the first item the FirstOrDefault
        // selections try.
        foreach (var info in _viewInfos)
        {
            var item = new NavBarItem
            {
                Value = info.Key,
                ImageType = info.Value.ImageType,
                Text = info.Value.Text,
                Group = _navBarGroups[MultipleDevicesPageGroupType.Default]
            };
            NavBarManager.NavigationItems.Add(item);
        }

        NavBarManager.ResumeBind(true);
    }

    #endregion

    /// <summary>
    /// Disposes the designer container only on explicit disposal, then lets the base class release
    /// its own controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Resources for the header panel and the control are applied between the
    /// BeginInit/SuspendLayout and EndInit/ResumeLayout pairs, so layout is performed once at the
    /// end.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleDeviceView));
        ((ISupportInitialize)(InnerSplitContainer)).BeginInit();
        InnerSplitContainer.SuspendLayout();
        SuspendLayout();
        // 
        // _header.Panel
        // 
        resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        Name = "MultipleDeviceView";
        ((ISupportInitialize)(InnerSplitContainer)).EndInit();
        InnerSplitContainer.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();

    }
}

/*
 * Builds a bulk-edit dialog for several channels. A navigation tree on the left lists editor
 * pages, the chosen page fills the upper half of a split container and a channel grid fills the
 * lower half. The constructor creates the view model and describes every grid and page as a
 * ViewInfo holding factories for its view and view model. Initialize then creates each view once,
 * docks it into one of the two view collections and records its view model in the dialog view
 * model's maps. After binding, the view model's events choose which of these controls is shown and
 * which navigation items are visible or enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Views;
using Garvanex.Views.Grids;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using GarvanexViewHeaderControl = Garvanex.Controls.UserControls.GarvanexViewHeaderControl;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel;

/// <summary>
/// A Xtra based <see cref="IDialogView"/> for editing channel settings for multiple channels
/// </summary>
public class MultipleChannelView : GarvanexXtraView, IDialogView
{
    /// <summary>
    /// Grids for the lower panel, keyed by the type that ActiveGridViewChanged carries; the handler
    /// indexes this directly, so every type raised needs an entry here.
    /// </summary>
    private readonly Dictionary<MultipleChannelGridViewType, ViewInfo> _gridViewInfos;
    /// <summary>
    /// Its Value is bound two-way to ActiveViewType, so choosing an item in the tree switches the
    /// page.
    /// </summary>
    private readonly NavigationTreeManager _navBarManager;

    /// <summary>
    /// The single Default group is the group of every navigation item created in Initialize.
    /// </summary>
    private readonly IDictionary<MultipleChannelPageGroupType, NavBarGroup> _navBarGroups =
        new Dictionary<MultipleChannelPageGroupType, NavBarGroup>();
    /// <summary>
    /// Pages for the upper panel; each key is also stored as a navigation item's Value and cast
    /// back in RespondStateChanged to find its delegates.
    /// </summary>
    private readonly Dictionary<MultipleChannelViewType, ViewInfo> _viewInfos;

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipleChannelView"/> class.
    /// </summary>
    public MultipleChannelView()
    {
        InitializeComponent();

        // The same table feeds both the manager and the tree view, so items the manager adds
        // appear in the tree.
        var navigationItemsTable = new NavigationItemsTable();

        _navBarManager =
            new NavigationTreeManager(_navigationTreeView, navigationItemsTable)
            {
                AllowPinned = false,
                UseTopLevelGroups = false
            };

        _navigationTreeView.ViewModel = navigationItemsTable;
        // Overrides the true set in InitializeComponent.
        _navigationTreeView.IsRootPanelVisible = false;

        // Must be assigned before Initialize, which writes into this view model's maps; the
        // generator lambdas below read the property when they are called, not when they are
        // written.
        ViewModel = new MultipleChannelViewModel();

        _navBarGroups.Add(MultipleChannelPageGroupType.Default, new NavBarGroup
        {
            ImageType = ImageType.Logo_Main_Small,
            Text = "Edit"
        });

        // The grid's view model generator hands back the dialog view model's existing
        // ChannelsGridViewModel instead of building a new one.
        _gridViewInfos = new Dictionary<MultipleChannelGridViewType, ViewInfo>
        {
            { MultipleChannelGridViewType.None, new ViewInfo() },
            {
                MultipleChannelGridViewType.Channel,
                new ViewInfo
                {
                    ViewGenerator = vm => new Grids.ChannelsGridView { ViewModel = vm },
                    ViewModelGenerator = () => ViewModel.ChannelsGridViewModel,
                    ImageType = ImageHelper.GetImageType(ResourceType.Channel),
                    Text = "Edit channels"
                }
            }
        };

        // Each page wraps its editor in a ViewWrapper with an expanded header, and each editor
        // view model is built from the dialog view model. Count >= 0 holds for any list, so
        // Details and Motion detector show whatever the channel count; Video configuration shows
        // only if some channel HasVideoConfiguration, e.g. three channels with none having it
        // leave that item hidden and disabled.
        _viewInfos = new Dictionary<MultipleChannelViewType, ViewInfo>
        {
            {
                MultipleChannelViewType.Details,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new Pages.ChannelDetail.ChannelDetailEditorView { ViewModel = vm },
                        Caption = "Details",
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Expanded,
                        IsFormWrapper = false
                    },
                    ViewModelGenerator = () => new Pages.ChannelDetail.ChannelDetailEditorViewModel(ViewModel),
                    ImageType = ImageType.Properties_32x32,
                    Text = "Details",
                    IsEnabledDelegate = () => ViewModel.Channels.Count >= 0,
                    IsVisibleDelegate = () => ViewModel.Channels.Count >= 0
                }
            },
            {
                MultipleChannelViewType.MotionDetector,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new Pages.MotionDetector.MotionDetectorEditorView
                            { ViewModel = vm },
                        Caption = "Motion detector",
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Expanded,
                        IsFormWrapper = false
                    },
                    ViewModelGenerator = () => new Pages.MotionDetector.MotionDetectorEditorViewModel(ViewModel),
                    ImageType = ImageType.Spreadsheet_Conditionalformatting_11x19_32x32,
                    Text = "Motion detector",
                    IsEnabledDelegate = () => ViewModel.Channels.Count >= 0,
                    IsVisibleDelegate = () => ViewModel.Channels.Count >= 0
                }
            },
            {
                MultipleChannelViewType.MainstreamVideoConfiguration,
                new ViewInfo
                {
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new Pages.VideoConfiguration.StreamEditorView
                        {
                            ViewModel = vm
                        },
                        Caption = "Video configuration",
                        ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Expanded,
                        IsFormWrapper = false
                    },
                    ViewModelGenerator = () => new Pages.VideoConfiguration.StreamEditorViewModel(ViewModel),
                    ImageType = ImageHelper.GetImageType(ResourceType.Channel),
                    Text = "Video configuration",
                    IsEnabledDelegate = () => ViewModel.Channels.Any(x => x.HasVideoConfiguration),
                    IsVisibleDelegate = () => ViewModel.Channels.Any(x => x.HasVideoConfiguration)
                }
            }
        };

        // Runs after both dictionaries exist, since it walks them to create the views.
        Initialize();

        ViewModelBinding += MultipleChannelView_ViewModelBinding;
        ViewModelUnbinding += MultipleChannelView_ViewModelUnbinding;
    }

    /// <summary>
    /// Gets or sets the view model used for data bindings
    /// </summary>
    public new MultipleChannelViewModel ViewModel
    {
        get => (MultipleChannelViewModel)base.ViewModel;
        set => base.ViewModel = value;
    }

    #region IDialogView Members

    /// <summary>
    /// Get dialog view model
    /// </summary>
    IDialogViewModel IDialogView.DialogViewModel => ViewModel;

    /// <summary>
    /// Gets Ok to close dialog button
    /// </summary>
    IButtonControl IDialogView.AcceptButton => null;

    /// <summary>
    /// Gets Cancel to close dialog button
    /// </summary>
    IButtonControl IDialogView.CancelButton => null;

    #endregion

    /// <summary>
    /// Creates every grid and page view eagerly, once, so switching pages later only changes the
    /// selected control.
    /// </summary>
    private void Initialize()
    {
        foreach (var viewType in _gridViewInfos.Keys)
        {
            var viewInfo = _gridViewInfos[viewType];
            viewInfo.CreateView();
            _gridViewCollection.Controls.Add((Control)viewInfo.View);
            // The cast throws if a grid's view model does not implement IValidatableGridViewModel.
            ViewModel.GridViewModelMap[viewType] = (IValidatableGridViewModel)viewInfo.View.ViewModel;
        }

        foreach (var viewType in _viewInfos.Keys)
        {
            var viewInfo = _viewInfos[viewType];
            viewInfo.CreateView();

            _actionViewCollection.Controls.Add((Control)viewInfo.View);
            // Likewise, each page's view model must be a ChangeableViewModel.
            ViewModel.ViewModelMap[viewType] = (ChangeableViewModel)viewInfo.View.ViewModel;
        }

        // Binding is suspended while the item lists are rebuilt and resumed once at the end.
        _navBarManager.SuspendBind();

        // Clearing first keeps a repeated call from duplicating items.
        _navBarManager.NavigationGroups.Clear();
        _navBarManager.NavigationItems.Clear();

        // Only pages get navigation items; grids are switched by the view model alone.
        foreach (var viewInfo in _viewInfos)
        {
            var navBarItem = new NavBarItem
            {
                Value = viewInfo.Key,
                ImageType = viewInfo.Value.ImageType,
                Text = viewInfo.Value.Text,
                Group = _navBarGroups[MultipleChannelPageGroupType.Default]
            };

            _navBarManager.NavigationItems.Add(navBarItem);
        }

        _navBarManager.ResumeBind(true);
    }

    /// <summary>
    /// Subscribes to the view model, binds the tree and buttons, then picks a starting page.
    /// </summary>
    private void MultipleChannelView_ViewModelBinding(object sender, EventArgs e)
    {
        ViewModel.ActiveViewChanged += this.ViewModel_ActiveViewChanged;
        ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;
        ViewModel.StateChanged += ViewModel_StateChanged;

        ControlBindings.AddNotifyPropertyChangedBinding(_navBarManager, x => x.Value,
                                                        ViewModel, x => x.ActiveViewType,
                                                        updateSourceMode: ControlUpdateMode.OnPropertyChanged,
                                                        updateTargetMode: ControlUpdateMode.OnPropertyChanged);
        // The three buttons run the view model's commands and follow their enabled state; their
        // visibility is not bound.
        ControlBindings.AddCommandBinding(_apply, ViewModel, x => x.ApplyCommand, addEnableBinding: BindingOptions.Always, addVisibilityBinding: BindingOptions.Never);
        ControlBindings.AddCommandBinding(_ok, ViewModel, x => x.OkCommand, addEnableBinding: BindingOptions.Always, addVisibilityBinding: BindingOptions.Never);
        ControlBindings.AddCommandBinding(_cancel, ViewModel, x => x.CancelCommand, addEnableBinding: BindingOptions.Always, addVisibilityBinding: BindingOptions.Never);

        // Flags are refreshed before the first selection so it sees the current channels.
        RespondStateChanged();

        // Selects the first item that is enabled and visible, or null if there is none.
        _navBarManager.SelectedItem = _navBarManager.NavigationItems.FirstOrDefault(x => x is { IsEnabled: true, IsVisible: true });
    }

    private void MultipleChannelView_ViewModelUnbinding(object sender, EventArgs e)
    {
        ControlBindings.Clear();
    }

    private void RespondStateChanged()
    {
        foreach (var navBarItem in _navBarManager.NavigationItems.Cast<NavBarItem>())
        {
            var viewType = (MultipleChannelViewType)navBarItem.Value;
            // A missing delegate counts as visible or enabled.
            navBarItem.IsVisible = _viewInfos[viewType].IsVisibleDelegate == null || _viewInfos[viewType].IsVisibleDelegate();
            navBarItem.IsEnabled = _viewInfos[viewType].IsEnabledDelegate == null || _viewInfos[viewType].IsEnabledDelegate();
        }

        // If a state change hid or disabled the current page, selection moves to the first usable
        // item, which through the binding also changes ActiveViewType.
        if (_navBarManager.SelectedItem != null &&
            (!_navBarManager.SelectedItem.IsVisible || !_navBarManager.SelectedItem.IsEnabled))
        {
            _navBarManager.SelectedItem = _navBarManager.NavigationItems.FirstOrDefault(x => x is { IsEnabled: true, IsVisible: true });
        }
    }

    /// <summary>
    /// Shows the grid for the requested type and returns its view model to the raiser through the
    /// event args.
    /// </summary>
    private void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<MultipleChannelGridViewType> e)
    {
        var view = _gridViewInfos[e.ViewType].View;
        _gridViewCollection.SelectedControl = (Control)view;
        // The null check covers a ViewInfo whose view is null.
        e.ViewModel = view?.ViewModel;

        // The header shows the grid's caption, e.g. "Edit channels".
        _header.Text = _gridViewInfos[e.ViewType].Text;
    }

    /// <summary>
    /// Same as the grid handler, but for pages; the header text is left unchanged.
    /// </summary>
    private void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<MultipleChannelViewType> e)
    {
        var view = _viewInfos[e.ViewType].View;
        _actionViewCollection.SelectedControl = (Control)view;

        e.ViewModel = view?.ViewModel;
    }

    /// <summary>
    /// Any view model state change recomputes item visibility and enablement.
    /// </summary>
    private void ViewModel_StateChanged(object sender, EventArgs e)
    {
        RespondStateChanged();
    }

    #region Visual Component Designer generated code

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;

    private Garvanex.Controls.UserControls.GarvanexViewFooterControl _footer;
    private GarvanexFlowLayoutPanel _buttonFlow;
    private Garvanex.Controls.Controls.GarvanexSimpleButton _apply;
    private Garvanex.Controls.Controls.GarvanexSimpleButton _ok;
    private Garvanex.Controls.Controls.GarvanexSimpleButton _cancel;
    private Controls.Controls.GarvanexPanel _leftPanel;
    public Controls.Controls.GarvanexSplitContainer InnerSplitContainer;
    public ViewCollection _actionViewCollection;
    public ViewCollection _gridViewCollection;
    private GarvanexViewHeaderControl _header;
    private Controls.Controls.GarvanexSplitterControl _splitter;

    /// <summary>
    /// Lays out a footer with Cancel, Ok and Apply buttons, a split container with pages in Panel1
    /// and grids in Panel2, a header, a splitter and the navigation tree.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleChannelView));
        this._footer = new Garvanex.Controls.UserControls.GarvanexViewFooterControl();
        this._buttonFlow = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
        this._cancel = new Garvanex.Controls.Controls.GarvanexSimpleButton();
        this._ok = new Garvanex.Controls.Controls.GarvanexSimpleButton();
        this._apply = new Garvanex.Controls.Controls.GarvanexSimpleButton();
        this.InnerSplitContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
        this._actionViewCollection = new Garvanex.Views.ViewCollection();
        this._gridViewCollection = new Garvanex.Views.ViewCollection();
        this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
        this._leftPanel = new Garvanex.Controls.Controls.GarvanexPanel();
        this._splitter = new Garvanex.Controls.Controls.GarvanexSplitterControl();
        this._navigationTreeView = new Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView();
        this._footer.Panel.SuspendLayout();
        this._footer.SuspendLayout();
        this._buttonFlow.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
        this.InnerSplitContainer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).BeginInit();
        this._leftPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // _footer
        //
        resources.ApplyResources(this._footer, "_footer");
        this._footer.Name = "_footer";
        //
        // _footer.Panel
        //
        resources.ApplyResources(this._footer.Panel, "_footer.Panel");
        this._footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
        this._footer.Panel.Controls.Add(this._buttonFlow);
        this._footer.Panel.Name = "Panel";
        //
        // _buttonFlow
        //
        resources.ApplyResources(this._buttonFlow, "_buttonFlow");
        this._buttonFlow.Controls.Add(this._cancel);
        this._buttonFlow.Controls.Add(this._ok);
        this._buttonFlow.Controls.Add(this._apply);
        this._buttonFlow.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Footer;
        this._buttonFlow.Name = "_buttonFlow";
        //
        // _cancel
        //
        resources.ApplyResources(this._cancel, "_cancel");
        this._cancel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FormActionButton;
        this._cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.FormActionButton;
        this._cancel.Name = "_cancel";
        this._cancel.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
        //
        // _ok
        //
        resources.ApplyResources(this._ok, "_ok");
        this._ok.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FormActionButton;
        this._ok.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.FormActionButton;
        this._ok.Name = "_ok";
        this._ok.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
        //
        // _apply
        //
        resources.ApplyResources(this._apply, "_apply");
        this._apply.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FormActionButton;
        this._apply.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.FormActionButton;
        this._apply.Name = "_apply";
        this._apply.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
        //
        // InnerSplitContainer
        //
        resources.ApplyResources(this.InnerSplitContainer, "InnerSplitContainer");
        this.InnerSplitContainer.Name = "InnerSplitContainer";
        //
        // InnerSplitContainer.Panel1
        //
        this.InnerSplitContainer.Panel1.Controls.Add(this._actionViewCollection);
        resources.ApplyResources(this.InnerSplitContainer.Panel1, "InnerSplitContainer.Panel1");
        //
        // InnerSplitContainer.Panel2
        //
        this.InnerSplitContainer.Panel2.Controls.Add(this._gridViewCollection);
        resources.ApplyResources(this.InnerSplitContainer.Panel2, "InnerSplitContainer.Panel2");
        this.InnerSplitContainer.SplitterPosition = 360;
        //
        // _actionViewCollection
        //
        resources.ApplyResources(this._actionViewCollection, "_actionViewCollection");
        this._actionViewCollection.Name = "_actionViewCollection";
        this._actionViewCollection.SelectedControl = null;
        //
        // _gridViewCollection
        //
        resources.ApplyResources(this._gridViewCollection, "_gridViewCollection");
        this._gridViewCollection.Name = "_gridViewCollection";
        this._gridViewCollection.SelectedControl = null;
        //
        // _header
        //
        resources.ApplyResources(this._header, "_header");
        //
        // _header.Panel
        //
        resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
        this._header.ControlPanel.Name = "Panel";
        this._header.DrawLine = true;
        this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.NoNavigation;
        this._header.IsFormHeader = true;
        this._header.Name = "_header";
        //
        // _leftPanel
        //
        this._leftPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this._leftPanel.ContentImageOffset = new System.Drawing.Point(0, 0);
        this._leftPanel.Controls.Add(this.InnerSplitContainer);
        this._leftPanel.Controls.Add(this._header);
        resources.ApplyResources(this._leftPanel, "_leftPanel");
        this._leftPanel.Name = "_leftPanel";
        //
        // _splitter
        //
        resources.ApplyResources(this._splitter, "_splitter");
        this._splitter.LookAndFeel.SkinName = "GARVANEX Default";
        this._splitter.Name = "_splitter";
        this._splitter.TabStop = false;
        //
        // _navigationTreeView
        //
        resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
        this._navigationTreeView.IsRootPanelVisible = true;
        this._navigationTreeView.Name = "_navigationTreeView";
        //
        // MultipleChannelView
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._splitter);
        this.Controls.Add(this._leftPanel);
        this.Controls.Add(this._navigationTreeView);
        this.Controls.Add(this._footer);
        this.Name = "MultipleChannelView";
        this._footer.Panel.ResumeLayout(false);
        this._footer.Panel.PerformLayout();
        this._footer.ResumeLayout(false);
        this._footer.PerformLayout();
        this._buttonFlow.ResumeLayout(false);
        this._buttonFlow.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
        this.InnerSplitContainer.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).EndInit();
        this._leftPanel.ResumeLayout(false);
        this._leftPanel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    private NavigationTreeView _navigationTreeView;

    #endregion
}

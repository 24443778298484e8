/*
 * Hosts a server-discovery wizard dialog built from two dictionaries of view descriptors, one for
 * pages and one for result grids, all tied to a single shared ServerAutoDiscoveryViewModel. The
 * constructor creates that view model, fills the descriptor dictionaries and then calls
 * Initialize. Initialize creates every view, registers each child view model in the parent's maps
 * and builds the navigation bar with one item per page. On load, buttons, the progress bar, the
 * info label and the panel visibility are bound to the view model, and a scan starts at once. The
 * view model then switches pages and grids by raising events, and the handlers show the matching
 * pre-created control.
 */
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Pages.ServerParameters;
using Garvanex.Views;
using Garvanex.Views.Grids;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery
{
    /// <summary>
    /// 	The view for server discovery.
    /// </summary>
    public class ServerAutoDiscoveryView : NavigatableDialogControlBase, IDialogView
    {
        #region Fields

        /// <summary>
        /// Key type for _navBarGroups; because it has only the Default member, Initialize places
        /// every navigation item in that one group.
        /// </summary>
        private enum ServerSearchWizardPageGroupType
        {
            Default
        }

        /// <summary>
        /// 	The group link infos.
        /// </summary>
        private readonly IDictionary<ServerSearchWizardPageGroupType, NavBarGroup> _navBarGroups =
            new Dictionary<ServerSearchWizardPageGroupType, NavBarGroup>();

        /// <summary>
        /// 	Dictionary that contains the grid infos with the grid view type as the key.
        /// </summary>
        private readonly Dictionary<ServerAutoDiscoveryGridViewType, ViewInfo> _gridViewInfos;

        /// <summary>
        /// 	Dictionary that contains the view infos with the view type as the key.
        /// </summary>
        private readonly Dictionary<ServerAutoDiscoveryViewType, ViewInfo> _viewInfos;

        /// <summary>
        /// 	Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion Fields


        #region Constructors and Destructors

        /// <summary>
        /// The order matters: the view model must exist before Initialize runs the generators,
        /// because they read the ViewModel property, and Initialize must come last because it reads
        /// all three dictionaries.
        /// </summary>
        public ServerAutoDiscoveryView()
        {
            InitializeComponent();
            // This is the only place ViewModel is assigned, since the private setter is never
            // called elsewhere and the IView.ViewModel setter ignores its value.
            ViewModel = new ServerAutoDiscoveryViewModel();

            // This is the single group that every page item is attached to in Initialize.
            _navBarGroups.Add(ServerSearchWizardPageGroupType.Default, new NavBarGroup
            {
                ImageType = ImageType.Category,
                Text = Resources.ServerAutoDiscoveryView_Text,
            });
            // This holds one grid descriptor, FoundServers; its view generator casts the view
            // model it receives to FoundServersGridViewModel, so both generators must stay paired.
            _gridViewInfos = new Dictionary<ServerAutoDiscoveryGridViewType, ViewInfo>
            {
                {
                    ServerAutoDiscoveryGridViewType.FoundServers,
                    new ViewInfo
                    {
                        ViewGenerator = vm => new ViewWrapper
                        {
                            View = new FoundServersGridView((FoundServersGridViewModel)vm),
                            Caption = Resources.ServerAutoDiscoveryView_FoundServers_Caption,
                            ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.HeaderAndButtons,
                            IsFormWrapper = false,
                        },
                        ViewModelGenerator = () =>
                        {
                            // Besides returning the grid view model, this also stores it on the
                            // parent view model, so the parent can reach it directly as well as
                            // through GridViewModelMap.
                            ViewModel.FoundDevicesGridViewModel = new FoundServersGridViewModel(ViewModel);
                            return ViewModel.FoundDevicesGridViewModel;
                        },
                        ImageType = ImageType.DeviceControl,
                        Text = Resources.ServerAutoDiscoveryView_FoundServers_Text,
                    }
                }
            };

            // This holds one page descriptor, ServerParameters, which becomes the only navigation
            // item.
            _viewInfos = new Dictionary<ServerAutoDiscoveryViewType, ViewInfo>
            {
                {
                    ServerAutoDiscoveryViewType.ServerParameters,
                    new ViewInfo
                    {
                        ViewGenerator = vm => new ViewWrapper
                        {
                            View = new FoundServerParametersView { ViewModel = vm },
                            Caption = Resources.ServerAutoDiscoveryView_ServerParameters_Caption,
                            ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Header,
                            IsFormWrapper = false
                        },
                        ViewModelGenerator = () =>
                        {
                            // The page view model gets the parent view model; unlike the grid, it
                            // is registered with the parent only through ViewModelMap in
                            // Initialize.
                            return new FoundServerParametersViewModel(ViewModel);
                        },
                        ImageType = ImageHelper.GetImageType(CentralServer.ResourceType.ServerDiscovery),
                        Text = Resources.ServerAutoDiscoveryView_ServerParameters_Text,
                    }
                },
            };

            // This creates the views and navigation items; the bindings are deferred to OnLoad.
            Initialize();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// 	Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public ServerAutoDiscoveryViewModel ViewModel { get; private set; }

        /// <summary>
        /// 	Gets or sets the view model (<see cref="IView.ViewModel"/>).
        /// </summary>
        /// <value>
        /// 	The view model.
        /// </value>
        object IView.ViewModel
        {
            get { return ViewModel; }
            // Assignments are discarded, so callers cannot replace the view model through IView.
            set { }
        }

        /// <summary>
        /// 	Gets the dialog view model.
        /// </summary>
        /// <value>
        /// 	The dialog view model.
        /// </value>
        IDialogViewModel IDialogView.DialogViewModel { get { return ViewModel; } }

        /// <summary>
        /// 	Gets the accept button.
        /// </summary>
        /// <value>
        /// 	The accept button.
        /// </value>
        IButtonControl IDialogView.AcceptButton
        {
            // This returns null, so the host gets no default accept button; the OK button is tied
            // to OkCommand in BindViewModel instead.
            get { return null; }
        }

        /// <summary>
        /// 	Gets the cancel button.
        /// </summary>
        /// <value>
        /// 	The cancel button.
        /// </value>
        IButtonControl IDialogView.CancelButton
        {
            // This also returns null; cancelling goes through the binding of _cancelButton to
            // CancelCommand.
            get { return null; }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// 	Raises the <see cref = "E:System.Windows.Forms.Control.Load" /> event.
        /// </summary>
        /// <param name = "e">A <see cref = "T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //Ako je u dizajn modu ne radi se ništa.
            if (DesignMode) return;

            // The bindings are set up before the scan command runs so that the controls follow the
            // progress, info and searching-state changes the scan makes.
            BindViewModel();
            // The scan starts automatically when the control loads, without the user pressing
            // Start.
            ViewModel.StartScanCommand.Execute(null);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// 	Binds the view model.
        /// </summary>
        private void BindViewModel()
        {
            // The handlers index the descriptors created in Initialize, so they look up views that
            // already exist and do not create new ones.
            ViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
            ViewModel.ActiveGridViewChanged += ViewModel_ActiveGridViewChanged;

            // The navigation item Values are page-type keys set in Initialize, so selecting an
            // item sets ActiveServerAutoDiscoveryViewType on the view model.
            ControlBindings.AddNotifyPropertyChangedBinding(NavBarManager, x => x.Value, ViewModel, x => x.ActiveServerAutoDiscoveryViewType);
            ControlBindings.AddCommandBinding(_buttonStart, ViewModel.StartScanCommand);
            ControlBindings.AddCommandBinding(_buttonStop, ViewModel.CancelScanCommand);
            ControlBindings.AddCommandBinding(_okButton, ViewModel.OkCommand);
            ControlBindings.AddCommandBinding(_cancelButton, ViewModel.CancelCommand);
            ControlBindings.AddBinding(_progressBar, x => x.EditValue, ViewModel, x => x.Progress);
            ControlBindings.AddBinding(_labelInfo1, x => x.Text, ViewModel, x => x.Info);
            // This switches between the start panel and the progress panel so exactly one is
            // visible; for example, IsSearching true hides Start and shows the progress bar with
            // Stop. Redraw is suspended so both changes appear together.
            ControlBindings.AddActionBinding(this, ViewModel, x => x.IsSearching, (v, vm) =>
            {
                using (this.NoRedraw())
                {
                    _startButtonTableLayout.Visible = !vm.IsSearching;
                    _progressTableLayout.Visible = vm.IsSearching;
                }
            });
            // This selects the first enabled item, which through the binding above sets the active
            // page; if none is enabled, FirstOrDefault gives null.
            NavBarManager.SelectedItem = NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled);
        }

        /// <summary>
        /// 	Handles the ActiveGridViewChanged event of the ViewModel control.
        /// </summary>
        /// <param name = "sender">The source of the event.</param>
        /// <param name = "e">The <see cref = "ViewChangedEventArgs{ServerAutoDiscoveryGridViewType}" /> instance containing the event data.</param>
        void ViewModel_ActiveGridViewChanged(object sender, ViewChangedEventArgs<ServerAutoDiscoveryGridViewType> e)
        {
            // The dictionary indexer throws KeyNotFoundException for a grid type without a
            // descriptor; only FoundServers is registered.
            var view = _gridViewInfos[e.ViewType].View;
            ViewCollection2.SelectedControl = (Control)view;
            // The event args carry the shown view's view model back to the view model that raised
            // the event.
            e.ViewModel = view != null ? view.ViewModel : null;
        }

        /// <summary>
        /// 	Handles the ActiveViewChanged event of the ViewModel control.
        /// </summary>
        /// <param name = "sender">The source of the event.</param>
        /// <param name = "e">The <see cref = "ViewChangedEventArgs{ServerAutoDiscoveryViewType}" /> instance containing the event data.</param>
        void ViewModel_ActiveViewChanged(object sender, ViewChangedEventArgs<ServerAutoDiscoveryViewType> e)
        {
            // Same as the grid handler, but the header text is also replaced with the page
            // descriptor's Text.
            var view = _viewInfos[e.ViewType].View;
            ViewCollection1.SelectedControl = (Control)view;
            _header.Text = _viewInfos[e.ViewType].Text;
            e.ViewModel = view != null ? view.ViewModel : null;
        }

        /// <summary>
        /// 	Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Each grid view is created once, added to ViewCollection2 and its view model is put
            // into GridViewModelMap; the cast throws InvalidCastException if the view model does
            // not implement IValidatableGridViewModel.
            foreach (var type in _gridViewInfos.Keys)
            {
                var viewInfo = _gridViewInfos[type];
                viewInfo.CreateView();
                ViewCollection2.Controls.Add((Control)viewInfo.View);
                ViewModel.GridViewModelMap[type] = (IValidatableGridViewModel)viewInfo.View.ViewModel;
            }

            // Pages follow the same pattern into ViewCollection1 and ViewModelMap; their view
            // models must derive from ServerAutoDiscoveryPageViewModel.
            foreach (var type in _viewInfos.Keys)
            {
                var viewInfo = _viewInfos[type];
                viewInfo.CreateView();
                ViewCollection1.Controls.Add((Control)viewInfo.View);

                ViewModel.ViewModelMap[type] = (ServerAutoDiscoveryPageViewModel)viewInfo.View.ViewModel;

            }

            // Clearing and refilling happen between SuspendBind and ResumeBind, and the groups are
            // added before the items that reference them.
            NavBarManager.SuspendBind();
            NavBarManager.NavigationGroups.Clear();
            NavBarManager.NavigationItems.Clear();
            foreach (var group in _navBarGroups)
            {
                NavBarManager.NavigationGroups.Add(group.Value);
            }

            // One item is added per page descriptor, keyed by its page type; grids get no
            // navigation item.
            foreach (var info in _viewInfos)
            {
                var item = new NavBarItem
                {
                    Value = info.Key,
                    ImageType = info.Value.ImageType,
                    Text = info.Value.Text,
                    Group = _navBarGroups[ServerSearchWizardPageGroupType.Default],
                };
                NavBarManager.NavigationItems.Add(item);
            }
            NavBarManager.ResumeBind();
        }

        #endregion Private Methods

        #region Dispose

        /// <summary>
        /// 	Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only when disposing is true, not on a finalizer
            // call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code
        /// <summary>
        /// 	Required method for Designer support - do not modify
        /// 	the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerAutoDiscoveryView));
            this._line1 = new Controls.UserControls.GarvanexLine();
            this._progressTableLayout = new Controls.Layouts.GarvanexTableLayoutPanel();
            this._labelInfo2 = new Garvanex.Controls.Controls.GarvanexLabel();
            this._buttonStop = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this.garvanexTableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._progressBar = new Controls.Controls.GarvanexProgressBar();
            this._startButtonTableLayout = new Controls.Layouts.GarvanexTableLayoutPanel();
            this._buttonStart = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._labelInfo1 = new Garvanex.Controls.Controls.GarvanexLabel();
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
            this.InnerSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).BeginInit();
            this._leftPanel.SuspendLayout();
            this.Panel.SuspendLayout();
            this._progressTableLayout.SuspendLayout();
            this.garvanexTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            this._startButtonTableLayout.SuspendLayout();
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
            // _splitter
            // 
            this._splitter.LookAndFeel.SkinName = "GARVANEX Default";
            resources.ApplyResources(this._splitter, "_splitter");
            // 
            // _leftPanel
            // 
            this._leftPanel.Controls.Add(this._line1);
            this._leftPanel.Controls.Add(this._progressTableLayout);
            this._leftPanel.Controls.Add(this._startButtonTableLayout);
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Controls.SetChildIndex(this._header, 0);
            this._leftPanel.Controls.SetChildIndex(this._startButtonTableLayout, 0);
            this._leftPanel.Controls.SetChildIndex(this._progressTableLayout, 0);
            this._leftPanel.Controls.SetChildIndex(this._line1, 0);
            this._leftPanel.Controls.SetChildIndex(this.InnerSplitContainer, 0);
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            // 
            // _navigationTreeView
            // 
            resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
            // 
            // LeftCommandPanel
            // 
            resources.ApplyResources(this.LeftCommandPanel, "LeftCommandPanel");
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            // 
            // _line1
            // 
            resources.ApplyResources(this._line1, "_line1");
            this._line1.LineWidth = 1;
            this._line1.Name = "_line1";
            this._line1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _progressTableLayout
            // 
            resources.ApplyResources(this._progressTableLayout, "_progressTableLayout");
            this._progressTableLayout.Controls.Add(this._labelInfo2, 0, 0);
            this._progressTableLayout.Controls.Add(this._buttonStop, 2, 0);
            this._progressTableLayout.Controls.Add(this.garvanexTableLayoutPanel1, 1, 0);
            this._progressTableLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Panel240;
            this._progressTableLayout.LineColor = System.Drawing.Color.Empty;
            this._progressTableLayout.LineWidth = 0F;
            this._progressTableLayout.Name = "_progressTableLayout";
            // 
            // _labelInfo2
            // 
            this._labelInfo2.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label240;
            this._labelInfo2.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Secondary;
            resources.ApplyResources(this._labelInfo2, "_labelInfo2");
            this._labelInfo2.Name = "_labelInfo2";
            // 
            // _buttonStop
            // 
            resources.ApplyResources(this._buttonStop, "_buttonStop");
            this._buttonStop.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button240;
            this._buttonStop.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ButtonSecondary_Outline;
            this._buttonStop.Name = "_buttonStop";
            this._buttonStop.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // garvanexTableLayoutPanel1
            // 
            resources.ApplyResources(this.garvanexTableLayoutPanel1, "garvanexTableLayoutPanel1");
            this.garvanexTableLayoutPanel1.Controls.Add(this._progressBar, 0, 1);
            this.garvanexTableLayoutPanel1.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel1.LineWidth = 0F;
            this.garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
            // 
            // _progressBar
            // 
            this._progressBar.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ProgressBar240;
            this._progressBar.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Secondary;
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            this._progressBar.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("_progressBar.Properties.Appearance.Font")));
            this._progressBar.Properties.AutoHeight = ((bool)(resources.GetObject("_progressBar.Properties.AutoHeight")));
            this._progressBar.Properties.ShowTitle = true;
            // 
            // _startButtonTableLayout
            // 
            resources.ApplyResources(this._startButtonTableLayout, "_startButtonTableLayout");
            this._startButtonTableLayout.Controls.Add(this._buttonStart, 0, 0);
            this._startButtonTableLayout.Controls.Add(this._labelInfo1, 1, 0);
            this._startButtonTableLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Panel240;
            this._startButtonTableLayout.LineColor = System.Drawing.Color.Empty;
            this._startButtonTableLayout.LineWidth = 0F;
            this._startButtonTableLayout.Name = "_startButtonTableLayout";
            // 
            // _buttonStart
            // 
            resources.ApplyResources(this._buttonStart, "_buttonStart");
            this._buttonStart.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button240;
            this._buttonStart.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ButtonSecondary_Outline;
            this._buttonStart.Name = "_buttonStart";
            this._buttonStart.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _labelInfo1
            // 
            this._labelInfo1.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label240;
            this._labelInfo1.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Secondary;
            resources.ApplyResources(this._labelInfo1, "_labelInfo1");
            this._labelInfo1.Name = "_labelInfo1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ServerAutoDiscoveryView";
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
            this.InnerSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).EndInit();
            this._leftPanel.ResumeLayout(false);
            this._leftPanel.PerformLayout();
            this.Panel.ResumeLayout(false);
            this._progressTableLayout.ResumeLayout(false);
            this._progressTableLayout.PerformLayout();
            this.garvanexTableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            this._startButtonTableLayout.ResumeLayout(false);
            this._startButtonTableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These are designer-created controls; _startButtonTableLayout and _progressTableLayout
        /// are shown alternately by the IsSearching binding, while _labelInfo2 and
        /// garvanexTableLayoutPanel1 have no bindings here.
        /// </summary>
        private Controls.UserControls.GarvanexLine _line1;
        private Controls.Layouts.GarvanexTableLayoutPanel _progressTableLayout;
        private Controls.Controls.GarvanexLabel _labelInfo2;
        private Controls.Controls.GarvanexSimpleButton _buttonStop;
        private Controls.Layouts.GarvanexTableLayoutPanel _startButtonTableLayout;
        private Controls.Controls.GarvanexSimpleButton _buttonStart;
        private Controls.Controls.GarvanexLabel _labelInfo1;
        private Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel1;
        private Controls.Controls.GarvanexProgressBar _progressBar;

        #endregion Component Designer generated code
    }
}

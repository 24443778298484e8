/*
 * Hosts a dialog that lists the pages of an object view model in a navigator beside a stack of
 * page views, with Apply, OK and Cancel buttons in a footer. Derived views supply a ViewInfo per
 * page type through GetDefaultViewInfo. When the view model changes, ViewInfos is filled and the
 * regular pages' view models are handed to InitializePages. Binding then builds one navigator item
 * per page, binds the buttons and the active page, and shows the first usable page. Load applies
 * the saved navigator layout and, once the application is idle, builds the remaining page views
 * one per message-loop turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using static Garvanex.Shell.Events;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using DevExpress.Utils;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Base class for all forms which use GarvanexObjectView
    /// <para>Derive your view from this class to avoid unnecessary code</para>
    /// </summary>
    public class BaseObjectView : GarvanexXtraView, IDialogView, IInitializeView
    {
        /// <summary>
        /// Key into the component's Events list; it is static, so every instance uses the same key
        /// object.
        /// </summary>
        private static readonly object AutoSizeToScreenChangedEvent = new object();

        /// <summary>
        /// Null is treated like true by InitializeView, so an unset value still sizes the view to
        /// the screen.
        /// </summary>
        private bool? _autoSizeToScreen;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplies the NavBarManager that holds the page items and the ViewCollection that holds
        /// the page controls.
        /// </summary>
        private NavigatorViewsControl _navigatableViewsControl;
        private GarvanexViewFooterControl _footer;

        /// <summary>
        /// Its column 0, row 1 holds _commandPanel and its column 1, row 1 holds RightCommandPanel.
        /// </summary>
        protected internal GarvanexTableLayoutPanel _bottomTableLayout;
        /// <summary>
        /// Holds _apply, _ok and _cancel, added in that order.
        /// </summary>
        protected GarvanexFlowLayoutPanel RightCommandPanel;
        protected GarvanexSimpleButton _apply;
        protected GarvanexSimpleButton _ok;
        protected GarvanexSimpleButton _cancel;
        protected internal Panel _commandPanel;
        /// <summary>
        /// Nested inside _commandPanel; the base class adds nothing to it.
        /// </summary>
        protected internal Panel LeftCommandPanel;

        /// <summary>
        /// Stays Size.Empty unless InitializeView sizes the view to the screen.
        /// </summary>
        public Size InitialSize { get; protected set; } = Size.Empty;

        /// <summary>
        /// Get the page groups that are displayed in the view.
        /// </summary>
        private readonly IDictionary<PageGroupType, NavBarGroup> _navBarGroups = new Dictionary<PageGroupType, NavBarGroup>();

        /// <summary>
        /// Get all navigation bar items. Use this dictionary to hook changed events
        /// </summary>
        private readonly IDictionary<PageViewType, NavBarItem> _navBarItems = new Dictionary<PageViewType, NavBarItem>();

        /// <summary>
        /// Keyed by page type and filled in GarvanexObjectView_ViewModelChanged. Binding and
        /// UpdateItem index it directly, so a page type without an entry throws
        /// KeyNotFoundException there.
        /// </summary>
        protected readonly Dictionary<PageViewType, ViewInfo> ViewInfos = new Dictionary<PageViewType, ViewInfo>();
        /// <summary>
        /// Cancelled in OnDisposed, which ends the idle wait in OnLoad for a view closed before it
        /// finished loading.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        public BaseObjectView()
        {
            InitializeComponent();
            // Captions come from the shell resources and replace whatever the designer resources
            // set.
            _ok.Text = Resources.GarvanexObjectView_OkButtonText;
            _cancel.Text = Resources.GarvanexObjectView_CancelButtonText;
            _apply.Text = Resources.GarvanexObjectView_ApplyButtonText;

            ViewModelChanged += GarvanexObjectView_ViewModelChanged;
            ViewModelBinding += GarvanexObjectView_ViewModelBinding;
            ViewModelUnbinding += GarvanexObjectView_ViewModelUnbinding;
            Load += OnLoad;
            Disposed += OnDisposed;
            // Because AllowReorder is on, the user can rearrange the navigator; each configuration
            // change is stored at once.
            _navigatableViewsControl.NavBarManager.ConfigurationChanged += OnNavBarManagerConfigurationChanged;

            _navigatableViewsControl.NavBarManager.ItemSearching += NavBarManager_ItemSearching;
            _navigatableViewsControl.AllowReorder = true;
        }

        /// <summary>
        /// Extends the navigator search to page contents: an item its own text did not match
        /// becomes visible when any searchable text of its page control matches the search words.
        /// Any exception is swallowed, so a failing page never breaks the search.
        /// </summary>
        private void NavBarManager_ItemSearching(object sender, NavBarItemSearchingEventArgs e)
        {
            try
            {
                if (e.IsVisible) // Already visible
                {
                    return;
                }

                if (e.SearchWords == null || e.SearchWords.Length == 0) // Uninteresting
                {
                    return;
                }

                // Reverse lookup from the navigator item to its page type by a linear scan of
                // _navBarItems.
                PageViewType viewType = _navBarItems.FirstOrDefault(x => Equals(x.Value, e.Element)).Key;
                if (!ViewInfos.TryGetValue(viewType, out ViewInfo viewInfo))
                {
                    return;
                }

                // Pages whose control has not been created yet have a null View and are skipped,
                // so only built pages can match on content.
                if (!(viewInfo.View is Control control))
                {
                    return;
                }

                foreach (var text in control.GetSearchableText())
                {
                    if (SearchHelpers.CalculateVisibility(text, e.SearchWords))
                    {
                        e.IsVisible = true;
                        return;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the whole tree configuration under the concrete view type, so each derived view
        /// keeps its own layout, and saves the settings on every change.
        /// </summary>
        private void OnNavBarManagerConfigurationChanged(object sender, EventArgs e)
        {
            NavigationTreeConfiguration config = ((NavigationTreeManager)sender).GetConfiguration();
            Globals.ConsoleApplication.Settings.ViewNavigationTreeConfigurations[GetType()] = config;
            Globals.ConsoleApplication.Settings.Save();
        }

        /// <summary>
        /// Gets or sets if the view should size itself to the screen when it is initialized.
        /// When not set, the view is sized to the screen.
        /// </summary>
        [DefaultValue(null)]
        [Category("Behaviour")]
        public bool? AutoSizeToScreen
        {
            get => _autoSizeToScreen;
            set
            {
                // Raises AutoSizeToScreenChanged only when the value really changes.
                if (_autoSizeToScreen == value)
                {
                    return;
                }

                _autoSizeToScreen = value;
                OnAutoSizeToScreenChanged();
            }
        }

        public IGarvanexObjectViewModel GarvanexObjectViewModel => (IGarvanexObjectViewModel)ViewModel;

        #region IDialogView interface

        IDialogViewModel IDialogView.DialogViewModel => GarvanexObjectViewModel;
        IButtonControl IDialogView.AcceptButton => null;
        /// <summary>
        /// Pressing the dialog's cancel key maps to _cancel; no accept button is offered.
        /// </summary>
        IButtonControl IDialogView.CancelButton => _cancel;

        #endregion IDialogView interface

        #region IInitializeView Members

        /// <summary>
        /// When sizing applies, each dimension is 80 % of the maximum, capped at 1200, if that 80 %
        /// exceeds the threshold, otherwise the full maximum. Example: maximum 1920×1080 gives
        /// width min(1536, 1200) = 1200 and height 864; maximum 900×700 gives 720 ≤ 800 and 560 ≤
        /// 600, so 900×700. With AutoSizeToScreen false the size is left untouched.
        /// </summary>
        public void InitializeView(Size proposedSize, Size maximumSize)
        {
            if (AutoSizeToScreen ?? true)
            {
                Size defaultSize = DefaultSize;
                defaultSize.Height = (maximumSize.Height * 0.8) > 600
                                   ? (int)Math.Min(maximumSize.Height * 0.8, 1200)
                                   : maximumSize.Height;
                defaultSize.Width = (maximumSize.Width * 0.8) > 800
                                  ? (int)Math.Min(maximumSize.Width * 0.8, 1200)
                                  : maximumSize.Width;
                InitialSize = defaultSize;
                Size = InitialSize;
            }
        }

        /// <summary>
        /// Both dimensions are overwritten when InitializeView sizes to screen, so this size only
        /// shows when AutoSizeToScreen is false.
        /// </summary>
        protected override Size DefaultSize => new Size(1096, 667);

        #endregion IInitializeView Members

        /// <summary>
        /// The base returns null, and GarvanexObjectView_ViewModelChanged calls Initialize on the
        /// result, so derived views must return a ViewInfo for every page type their view model
        /// lists.
        /// </summary>
        protected virtual ViewInfo GetDefaultViewInfo(PageViewType viewType)
        {
            return null;
        }

        [UsedImplicitly]
        public event EventHandler AutoSizeToScreenChanged
        {
            // Handlers live in the component's Events list under the static key rather than in a
            // field.
            add => Events.AddHandler(AutoSizeToScreenChangedEvent, value);
            remove => Events.RemoveHandler(AutoSizeToScreenChangedEvent, value);
        }

        protected virtual void OnAutoSizeToScreenChanged()
        {
            ((EventHandler)Events[AutoSizeToScreenChangedEvent])?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Detaches from the global refresh event so it stops referring to this view, disposes
        /// every page control in ViewInfos, and cancels the idle wait before disposing the token
        /// source.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            Globals.Events.RefreshRequested -= Events_RefreshRequested;
            foreach (KeyValuePair<PageViewType, ViewInfo> viewInfo in ViewInfos)
            {
                (viewInfo.Value.View as Control)?.Dispose();
            }
            _cts.Cancel();
            _cts.Dispose();
        }

        private async void OnLoad(object sender, EventArgs e)
        {
            // Subscribed on load and removed in OnDisposed.
            Globals.Events.RefreshRequested += Events_RefreshRequested;
            ApplyNavBarConfig();

            // Controls are created in the background only when the awaited result is true; the
            // wait uses the token cancelled on dispose.
            if (await _cts.Token.WaitApplicationIdleAsync().WaitCompleteAsync())
            {
                CreateAllControlsAsync();
            }
        }

        /// <summary>
        /// A missing entry leaves config null, which is passed on as is; exceptions are swallowed
        /// so a bad stored layout cannot block loading.
        /// </summary>
        private void ApplyNavBarConfig()
        {
            try
            {
                Globals.ConsoleApplication.Settings.ViewNavigationTreeConfigurations.TryGetValue(GetType(), out NavigationTreeConfiguration config);
                _navigatableViewsControl.NavBarManager.SetConfiguration(config);
            }
            catch { }
        }

        private void GarvanexObjectView_ViewModelBinding(object sender, EventArgs e)
        {
            // Binding is suspended while items are added and resumed once with ResumeBind(true)
            // after the loop.
            _navigatableViewsControl.NavBarManager.SuspendBind();
            _navBarGroups.Clear();
            // A single default group, titled with the object's display name, holds every item.
            _navBarGroups.Add(PageGroupType.Default, new NavBarGroup { Text = GarvanexObjectViewModel.GetDisplayName() });

            // Indexes ViewInfos directly, so GarvanexObjectView_ViewModelChanged must have added
            // an entry for each page type first.
            foreach ((PageViewModelInfo info, ViewInfo viewInfo) in GarvanexObjectViewModel.PageViewModelInfos.Values.Select(x => (info: x, viewInfo: ViewInfos[x.PageViewType])))
            {
                // Views that already exist go into the collection now; the rest are added later by
                // RegisterView.
                if (viewInfo.View != null)
                {
                    _navigatableViewsControl.ViewCollection.Controls.Add((Control)viewInfo.View);
                }

                NavBarItem item = new NavBarItem
                {
                    Value = info.PageViewType,
                    ImageType = viewInfo.ImageType,
                    Text = viewInfo.Text,
                    Group = _navBarGroups[PageGroupType.Default],
                    IsVisible = info.IsVisible,
                    IsEnabled = info.IsEnabled
                };

                _navBarItems[info.PageViewType] = item;
                _navigatableViewsControl.NavBarManager.NavigationItems.Add(item);
            }

            _navigatableViewsControl.NavBarManager.ResumeBind(true);

            // After the items exist, each page's state changes are followed and its item is
            // refreshed once to pick up text, colour and notification.
            foreach (PageViewModelInfo info in GarvanexObjectViewModel.PageViewModelInfos.Values)
            {
                info.StateChanged += Info_StateChanged;
                UpdateItem(info);
            }

            GarvanexObjectViewModel.ActiveViewChanged += ViewModel_ActiveViewChanged;
            GarvanexObjectViewModel.ValidationErrorRaised += ViewModel_ValidationErrorRaised;
            // Ties the navigator's Value to ActiveViewType; ViewModel_ActiveViewChanged then shows
            // the matching page.
            ControlBindings.AddNotifyPropertyChangedBinding(_navigatableViewsControl.NavBarManager, x => x.Value, GarvanexObjectViewModel, x => x.ActiveViewType);
            ControlBindings.AddCommandBinding(_ok, GarvanexObjectViewModel, x => x.OkCommand, BindingOptions.OnSourcePropertyChanged, BindingOptions.ControlEnabledOnly);
            ControlBindings.AddCommandBinding(_cancel, GarvanexObjectViewModel, x => x.CancelCommand, BindingOptions.OnSourcePropertyChanged, BindingOptions.ControlEnabledOnly);
            ControlBindings.AddCommandBinding(_apply, GarvanexObjectViewModel, x => x.ApplyCommand, BindingOptions.OnSourcePropertyChanged, BindingOptions.ControlEnabledOnly);

            // The first enabled and visible page is built right away and updated, so the dialog
            // opens on a ready page while the others are built after load.
            INavBarItem firstNavBarItem = _navigatableViewsControl.NavBarManager.NavigationItems.FirstOrDefault(x => x.IsEnabled && x.IsVisible);
            if (firstNavBarItem != null)
            {
                ViewInfo currentViewInfo = ViewInfos[(PageViewType)firstNavBarItem.Value];
                Control control = RegisterView(currentViewInfo);
                _navigatableViewsControl.NavBarManager.SelectedItem = firstNavBarItem;
                _navigatableViewsControl.ViewCollection.SelectedControl = control;
                ((IGarvanexPageViewModel)currentViewInfo.ViewModel).Update();
            }

            ControlBindings.Register(new ValidationErrorUiInformer(this) { DataSource = ViewModel });
        }

        private void Info_StateChanged(object sender, EventArgs e)
        {
            PageViewModelInfo info = (PageViewModelInfo)sender;
            UpdateItem(info);
        }

        /// <summary>
        /// Ensures every page type of the view model has a ViewInfo, keeping existing ones, and
        /// initializes it as Disabled when its feature is disabled, otherwise Regular. Only Regular
        /// pages go to InitializePages; the as-cast passes null for a view model that is not an
        /// IGarvanexPageViewModel.
        /// </summary>
        private void GarvanexObjectView_ViewModelChanged(object sender, EventArgs e)
        {
            foreach (var info in GarvanexObjectViewModel.PageViewModelInfos)
            {
                PageViewType pageViewType = info.Key;
                if (!ViewInfos.ContainsKey(pageViewType))
                {
                    ViewInfos[pageViewType] = GetDefaultViewInfo(pageViewType);
                }
                var viewInfo = ViewInfos[pageViewType];
                var viewKind = info.Value.IsFeatureDisabled ? ViewKind.Disabled : ViewKind.Regular;
                viewInfo.Initialize(viewKind);
            }

            Dictionary<PageViewType, IGarvanexPageViewModel> pages = ViewInfos
                .Where(x => x.Value.ViewKind == ViewKind.Regular)
                .ToDictionary(x => x.Key, x => x.Value.ViewModel as IGarvanexPageViewModel);

            GarvanexObjectViewModel.InitializePages(pages);
        }

        /// <summary>
        /// Builds the views of loadable Regular pages that have none yet. Each build is posted with
        /// BeginInvoke and followed by Task.Yield, so the UI thread handles other messages between
        /// pages. Disposal is checked before posting and again inside the callback, because the
        /// form can close while a build waits.
        /// </summary>
        private async void CreateAllControlsAsync()
        {
            var regularViewInfos = ViewInfos.Where(x => x.Value.ViewKind == ViewKind.Regular)
                .Select(x => x.Value).ToList();

            foreach (ViewInfo viewInfo in regularViewInfos)
            {
                if (viewInfo.View == null && viewInfo.ViewModel is IGarvanexPageViewModel vm && vm.PageViewModelInfo.IsLoadable)
                {
                    if (IsDisposed || Disposing)
                    {
                        return;
                    }
                    BeginInvoke(new System.Action(() =>
                    {
                        if (IsDisposed || Disposing)
                        {
                            return;
                        }
                        RegisterView(viewInfo);
                    }));
                    await Task.Yield();
                }
            }
            // Focus goes to the selected page once every build has been posted.
            _navigatableViewsControl.ViewCollection.SelectedControl?.Focus();
        }

        /// <summary>
        /// Undoes the subscriptions made in GarvanexObjectView_ViewModelBinding;
        /// ControlBindings.Clear drops the button, navigator and validation bindings together.
        /// </summary>
        private void GarvanexObjectView_ViewModelUnbinding(object sender, EventArgs e)
        {
            foreach (PageViewModelInfo info in GarvanexObjectViewModel.PageViewModelInfos.Values)
            {
                info.StateChanged -= Info_StateChanged;
            }
            GarvanexObjectViewModel.ActiveViewChanged -= ViewModel_ActiveViewChanged;
            GarvanexObjectViewModel.ValidationErrorRaised -= ViewModel_ValidationErrorRaised;
            ControlBindings.Clear();
        }

        /// <summary>
        /// Reapplies the saved layout and refreshes every item; the null check covers a refresh
        /// arriving while no view model is set.
        /// </summary>
        private void Events_RefreshRequested(object sender, EventArgs e)
        {
            ApplyNavBarConfig();
            if (GarvanexObjectViewModel != null)
            {
                foreach (PageViewModelInfo info in GarvanexObjectViewModel.PageViewModelInfos.Values)
                {
                    UpdateItem(info);
                }
            }
        }

        /// <summary>
        /// Update the information displayed in a navigatory list entry
        /// </summary>
        /// <param name="info"></param>
        private void UpdateItem(PageViewModelInfo info)
        {
            // Both lookups index directly, so the page must have been bound before its item is
            // updated.
            NavBarItem item = _navBarItems[info.PageViewType];
            ViewInfo viewInfo = ViewInfos[info.PageViewType];
            item.IsVisible = info.IsVisible;
            item.IsEnabled = info.IsEnabled;
            item.Notification = info.ViewModel?.ToNavBarItemNotification();
            viewInfo.Text = info.Text;
            // Lets a created view receive the current caption through its TextGenerator.
            if (viewInfo.TextGenerator != null && viewInfo.View != null)
            {
                viewInfo.TextGenerator(viewInfo.View, viewInfo.Text);
            }

            if (!info.IsFeatureDisabled)
            {
                // A changed page shows its text through the changed-caption format, otherwise the
                // plain text.
                item.Text = info.IsChanged
                    ? string.Format(Shell.Properties.Resources.Strings_ChangedCaptionFormat, viewInfo.Text)
                    : viewInfo.Text;
                item.ForeColor = Color.Empty;
            }
            else
            {
                // Pages of disabled features use the restricted format when unchanged, are greyed
                // and stay visible only if ShowRestrictedFeatures is set.
                item.Text = info.IsChanged
                    ? string.Format(Shell.Properties.Resources.Strings_ChangedCaptionFormat, viewInfo.Text)
                    : string.Format(Shell.Properties.Resources.MainViewModel_UpdateItem_Text_Format, viewInfo.Text);
                item.ForeColor = UiGlobals.DisabledTextColor;
                item.IsVisible = item.IsVisible && Settings.Default.ShowRestrictedFeatures;
            }
        }

        /// <summary>
        /// Once the errors are raised (OK with invalid input), the page list shows each page's
        /// error and warning counts.
        /// </summary>
        private void ViewModel_ValidationErrorRaised(object sender, EventArgs e)
        {
            foreach (PageViewModelInfo info in GarvanexObjectViewModel.PageViewModelInfos.Values)
            {
                // Notifications are switched on for every page before each item is refreshed, so
                // counts show even on pages without errors.
                _navBarItems[info.PageViewType].IsNotificationVisible = true;
                UpdateItem(info);
            }
        }

        /// <summary>
        /// An active type with no ViewInfo clears the shown page; otherwise the page view is built
        /// on demand and shown.
        /// </summary>
        private void ViewModel_ActiveViewChanged(object sender, EventArgs e)
        {
            if (!ViewInfos.TryGetValue(GarvanexObjectViewModel.ActiveViewType, out ViewInfo viewInfo))
            {
                _navigatableViewsControl.ViewCollection.SelectedControl = null;
                return;
            }

            Control ctrl = RegisterView(viewInfo);
            _navigatableViewsControl.ViewCollection.SelectedControl = ctrl;
        }

        /// <summary>
        /// Asks the ViewInfo to create its view, then adds it to the collection once; the Contains
        /// check prevents adding a view already placed during binding or by an earlier call. The
        /// result can be null.
        /// </summary>
        private Control RegisterView(ViewInfo viewInfo)
        {
            viewInfo.InitView();
            var view = (Control)viewInfo.View;
            if (view != null && !_navigatableViewsControl.ViewCollection.Controls.Contains(view))
            {
                _navigatableViewsControl.ViewCollection.Controls.Add(view);
            }
            return view;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when called from Dispose(), before the base
            // class releases the control.
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseObjectView));
            _footer = new GarvanexViewFooterControl();
            _bottomTableLayout = new GarvanexTableLayoutPanel();
            RightCommandPanel = new GarvanexFlowLayoutPanel();
            _apply = new GarvanexSimpleButton();
            _ok = new GarvanexSimpleButton();
            _cancel = new GarvanexSimpleButton();
            _commandPanel = new Panel();
            LeftCommandPanel = new Panel();
            _navigatableViewsControl = new NavigatorViewsControl();
            _footer.Panel.SuspendLayout();
            _footer.SuspendLayout();
            _bottomTableLayout.SuspendLayout();
            RightCommandPanel.SuspendLayout();
            _commandPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _footer
            // 
            resources.ApplyResources(_footer, "_footer");
            _footer.Name = "_footer";
            // 
            // _footer.Panel
            // 
            resources.ApplyResources(_footer.Panel, "_footer.Panel");
            _footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
            _footer.Panel.Controls.Add(_bottomTableLayout);
            _footer.Panel.Name = "Panel";
            // 
            // _bottomTableLayout
            // 
            resources.ApplyResources(_bottomTableLayout, "_bottomTableLayout");
            _bottomTableLayout.BackColor = System.Drawing.Color.Transparent;
            _bottomTableLayout.Controls.Add(RightCommandPanel, 1, 1);
            _bottomTableLayout.Controls.Add(_commandPanel, 0, 1);
            _bottomTableLayout.LineColor = System.Drawing.Color.Empty;
            _bottomTableLayout.LineWidth = 0F;
            _bottomTableLayout.Name = "_bottomTableLayout";
            // 
            // RightCommandPanel
            // 
            resources.ApplyResources(RightCommandPanel, "RightCommandPanel");
            RightCommandPanel.Controls.Add(_apply);
            RightCommandPanel.Controls.Add(_ok);
            RightCommandPanel.Controls.Add(_cancel);
            RightCommandPanel.GarvanexControlProperties.ControlStyle = ControlStyleKind.PrimaryPanel;
            RightCommandPanel.Name = "RightCommandPanel";
            // 
            // _apply
            // 
            resources.ApplyResources(_apply, "_apply");
            _apply.GarvanexControlProperties.ControlStyle = ControlStyleKind.SecondaryButton;
            _apply.GarvanexControlProperties.UiStyleConrtollerStyle = Style.DialogButtonStyle;
            _apply.Name = "_apply";
            _apply.ShowFocusRectangle = DefaultBoolean.False;
            // 
            // _ok
            // 
            resources.ApplyResources(_ok, "_ok");
            _ok.GarvanexControlProperties.ControlStyle = ControlStyleKind.SecondaryButton;
            _ok.GarvanexControlProperties.UiStyleConrtollerStyle = Style.DialogButtonStyle;
            _ok.Name = "_ok";
            _ok.ShowFocusRectangle = DefaultBoolean.False;
            // 
            // _cancel
            // 
            resources.ApplyResources(_cancel, "_cancel");
            _cancel.GarvanexControlProperties.ControlStyle = ControlStyleKind.SecondaryButton;
            _cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Style.DialogButtonStyle;
            _cancel.Name = "_cancel";
            _cancel.ShowFocusRectangle = DefaultBoolean.False;
            // 
            // _commandPanel
            // 
            resources.ApplyResources(_commandPanel, "_commandPanel");
            _commandPanel.Controls.Add(LeftCommandPanel);
            _commandPanel.Name = "_commandPanel";
            // 
            // LeftCommandPanel
            // 
            resources.ApplyResources(LeftCommandPanel, "LeftCommandPanel");
            LeftCommandPanel.BackColor = System.Drawing.Color.Transparent;
            LeftCommandPanel.Name = "LeftCommandPanel";
            // 
            // _navigatableViewsControl
            // 
            resources.ApplyResources(_navigatableViewsControl, "_navigatableViewsControl");
            _navigatableViewsControl.IsNavigatorTopBorderVisible = true;
            _navigatableViewsControl.LookAndFeel.SkinName = "GARVANEX Default";
            _navigatableViewsControl.LookAndFeel.UseDefaultLookAndFeel = false;
            _navigatableViewsControl.Name = "_navigatableViewsControl";
            // 
            // BaseObjectView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_navigatableViewsControl);
            Controls.Add(_footer);
            Name = "BaseObjectView";
            _footer.Panel.ResumeLayout(false);
            _footer.Panel.PerformLayout();
            _footer.ResumeLayout(false);
            _footer.PerformLayout();
            _bottomTableLayout.ResumeLayout(false);
            _bottomTableLayout.PerformLayout();
            RightCommandPanel.ResumeLayout(false);
            RightCommandPanel.PerformLayout();
            _commandPanel.ResumeLayout(false);
            _commandPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer generated code
    }
}

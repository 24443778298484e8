/*
 * Shows a view model's Items as single-select, read-only grid rows, and fills the image, type, id
 * and folder cells per row from each row's ICSObject. Binding happens in OnViewModelBinding. It
 * wires the toolbar and footer buttons to view-model commands, builds a create button (and
 * sometimes a popup) from Create actions, assigns the data source, and seeds the selection from
 * Current. Folder narrowing shares two pieces of state with the row filter: the toggle's Checked
 * and _folderIds. Whenever either changes, RefreshDataSource is called so the filter runs again.
 * On unbinding, ControlBindings.Clear runs every dispose action registered during binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common.Folders;
using Garvanex.Shell.Views.TableViews;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Picker view for server objects. It binds to a GridSelectorViewModelBase and shows its Items
    /// in a grid, with an optional folder tree on the left that narrows the rows. OK, Cancel, edit,
    /// delete and create are all routed to commands on the view model.
    /// </summary>
    public class CsObjectSelectorView : GarvanexXtraView, IDialogView, ISearchable, IInputEventPerformer
    {
        /// <summary>
        /// Unbound object columns. Their cell values come from _gridView_CustomUnboundColumnData,
        /// which tells the columns apart by comparing e.Column with each binder's GridColumn.
        /// </summary>
        protected readonly GridColumnBinder TypeColumn;
        protected readonly GridColumnBinder IdColumn;
        protected readonly GridColumnBinder FolderColumn;
        protected readonly GridColumnBinder ImageColumn;

        /// <summary>
        /// Both wrap the same _gridView. The binder builds columns and applies the search string;
        /// the handler gets the view model as its DataSource on each binding.
        /// </summary>
        protected readonly GridViewBinder GridViewBinder;
        protected readonly GridViewHandler GridViewHandler;

        /// <summary>
        /// Holds menu items for the Create actions other than the default one. It stays null when
        /// there are no such actions, and the create button's dispose action sets it back to null.
        /// </summary>
        DXPopupMenu _dxCreatePopupMenu;
        /// <summary>
        /// Written only by FolderItemsTable_SelectedItemsChanged and read only by
        /// _gridView_CustomRowFilter.
        /// </summary>
        HashSet<int> _folderIds;

        IContainer components;
        GarvanexPanel _bottomPanel;
        GarvanexViewFooterControl _footer;
        protected internal GarvanexTableLayoutPanel _bottomTableLayout;
        protected internal GarvanexFlowLayoutPanel RightCommandPanel;
        protected GarvanexSimpleButton _okButton;
        protected GarvanexSimpleButton _cancelButton;
        protected internal Panel _commandPanel;
        protected internal Panel LeftCommandPanel;
        protected GarvanexFlowLayoutPanel _customControlsPanel;
        GarvanexSplitContainer _container;
        protected GarvanexGridControl _grid;
        protected GarvanexGridView _gridView;
        FolderFilterView _folderFilterView;
        protected GarvanexTableLayoutPanel _topTable;
        protected GarvanexFlowLayoutPanel _rightActionLayout;
        GarvanexIconButton _edit;
        GarvanexIconButton _delete;
        protected GarvanexFlowLayoutPanel _leftActionLayout;
        protected GarvanexLabel _caption;
        GarvanexLine _topLine;
        GarvanexLabelCheckButton _folderFilterToggle;

        /// <summary>
        /// Passes straight through to the title label above the grid and keeps no value of its own.
        /// </summary>
        [UsedImplicitly]
        [DefaultValue("")]
        [Category("Appearance")]
        public string TableCaption
        {
            get => _caption.Text;
            set => _caption.Text = value;
        }

        /// <summary>
        /// InitializeComponent must run first, because every control field used below is created
        /// there.
        /// </summary>
        public CsObjectSelectorView()
        {
            InitializeComponent();

            // The view model bound to this view is expected to be a GridSelectorViewModelBase. All
            // handlers cast ViewModel to that type.
            ViewModelType = typeof(GridSelectorViewModelBase);

            _gridView.DefaultUi();
            // These resource strings replace the fixed "OK" and "Cancel" texts set in
            // InitializeComponent.
            _okButton.Text = Resources.GridSelectorViewBase_OkButtonText;
            _cancelButton.Text = Resources.GridSelectorViewBase_CancelButtonText;

            GridViewBinder = new GridViewBinder(_gridView);
            GridViewHandler = new GridViewHandler(_gridView);

            // Cells in this column hold an ImageType value, and the formatter renders it as HTML
            // using the 16-pixel image collection. Search(false) keeps icons out of text search.
            ImageColumn = GridViewBinder
                .NewColumn(GridColumnType.Image, unboundColumnType: UnboundColumnType.Object)
                .FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter)
                .AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection)
                .SetFixedWidth()
                .Search(false);

            TypeColumn = GridViewBinder.NewTextColumn(Resources.Column_Type, 200, unboundColumnType: UnboundColumnType.Object);
            // Settings.Default.ShowIds is read once, when the view is constructed, so a later
            // change to that setting does not affect an existing view.
            IdColumn = GridViewBinder.NewTextColumn(Resources.IdColumn_Caption, 75, unboundColumnType: UnboundColumnType.Object)
                .FormatWith(Globals.Formatters.IdFormatter)
                .Do(x => x.GridColumn.Visible = Settings.Default.ShowIds);
            // The session-level check here is refined per view model in OnViewModelBinding.
            // Sorting by display text means folders sort by the name shown, not by the numeric id.
            FolderColumn = GridViewBinder.NewTextColumn(Resources.TableColumn_Folder, 200, unboundColumnType: UnboundColumnType.Object)
                .FormatAsHtmlResource()
                .CompareWith(UiGlobals.Comparers.DefaultStringComparer, DevExpress.XtraGrid.ColumnSortMode.DisplayText)
                .SetAllowed(Globals.CurrentSession.IsFoldersAllowed);

            GridViewBinder
                .SetDefaultRowVisibility()
                .AddColumn(d => d.NewFillerColumn());

            _gridView
                .SingleSelect()
                .Readonly()
                .ColumnAutoWidth(true);

            // The unbound-data and row-filter handlers index or cast rows from the view model's
            // Items. They only give correct results once that list is the grid's DataSource.
            _gridView.RowDoubleClicked += GridRowDoubleClicked;
            _gridView.CustomUnboundColumnData += _gridView_CustomUnboundColumnData;
            _gridView.CustomRowFilter += _gridView_CustomRowFilter;
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;

            _gridView.RowStyle += _gridView_RowStyle;

            // Title is the only column bound through a property getter rather than through the
            // unbound handler. Columns are added in the order image, title, id, type, folder.
            GridViewBinder
                .AddColumn(ImageColumn)
                .AddColumn(c => c
                    .NewColumn<IResource, string>(GridColumnType.Text, Resources.TitleColumn_Caption, 200, x => x.Title)
                    .CompareWith(UiGlobals.Comparers.DefaultStringComparer, DevExpress.XtraGrid.ColumnSortMode.DisplayText))
                .AddColumn(IdColumn)
                .AddColumn(TypeColumn)
                .AddColumn(FolderColumn);

            // The handler is subscribed before the initial Checked value is copied to the split
            // container, so later toggles keep the two in step.
            _folderFilterToggle.CheckedChanged += _folderFilterToggle_CheckedChanged;
            // This keeps the split panels in step with the toggle's initial state before any view
            // model is bound.
            _container.PanelVisibility = _folderFilterToggle.Checked
                ? SplitPanelVisibility.Both
                : SplitPanelVisibility.Panel2;
        }

        /// <summary>
        /// The cast throws if the bound view model does not implement IDialogViewModel.
        /// </summary>
        Infrastructure.Bindings.IDialogViewModel IDialogView.DialogViewModel => (IDialogViewModel)ViewModel;
        IButtonControl IDialogView.AcceptButton => _okButton;
        IButtonControl IDialogView.CancelButton => _cancelButton;

        /// <summary>
        /// The key is always marked handled after it is forwarded, so it does not travel further up
        /// to the host.
        /// </summary>
        public void PerformOnKeyDown(KeyEventArgs e)
        {
            _grid.PerformKeyDown(e);
            e.Handled = true;
        }

        /// <summary>
        /// The host calls this first, and forwards the key through PerformOnKeyDown only when the
        /// grid says it can take it.
        /// </summary>
        public bool CanPerformOnKeyDown(KeyEventArgs e)
        {
            return _grid.CanPerformKeyDown(e);
        }

        public void Search(string criteria)
        {
            // The criteria string goes to the binder unchanged, and the image column takes no part
            // in matching.
            GridViewBinder.SetSearchString(criteria);
        }

        /// <summary>
        /// Row filter: this handler only ever hides rows. A row already hidden by an earlier
        /// filter, such as the search, stays hidden. Nothing is narrowed while the folder toggle is
        /// off or while no folder selection exists (_folderIds is null).
        /// </summary>
        void _gridView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            if (!e.Visible)
            {
                return;
            }

            if (!_folderFilterToggle.Checked)
            {
                return;
            }

            if (_folderIds == null)
            {
                return;
            }

            // ListSourceRow indexes the view model's Items directly. This holds because the grid's
            // DataSource is set to that same list when the view model is bound.
            object item = ((GridSelectorViewModelBase)ViewModel).Items[e.ListSourceRow];
            // The default surrogate entry is always kept visible, whatever folders are selected.
            if (item is ICsObjectSurrogate surr && surr.IsDefault)
            {
                return;
            }

            // Resources are matched on their FolderId. Other objects fall through and are matched
            // on GetFolderId() below. An empty folder set hides every non-default row.
            if (item is IResource resource && (!_folderIds.Contains(resource.FolderId)))
            {
                // Setting Handled tells the grid to use this handler's Visible value instead of
                // its own filtering result.
                e.Visible = false;
                e.Handled = true;
                return;
            }

            // A resource whose FolderId matched also reaches this check if it implements
            // ICSObject, so it must pass on GetFolderId() as well. Example: with _folderIds {3,
            // 7}, an object whose GetFolderId() returns 5 is hidden, and one returning 7 stays.
            if (item is ICSObject csObject && (!_folderIds.Contains(csObject.GetFolderId())))
            {
                e.Visible = false;
                e.Handled = true;
            }
        }

        void _gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only reads are served. Set-data calls are ignored, since the view is read-only.
            if (!e.IsGetData)
            {
                return;
            }

            // Every row must implement ICSObject, or this cast throws. The surrogate check comes
            // after the cast, so surrogates have to implement ICSObject too.
            var csObject = (ICSObject)e.Row;
            // The default surrogate shows only an icon, and only when ShowIcon is set. Its type,
            // id and folder cells stay blank.
            if (e.Row is ICsObjectSurrogate surr && surr.IsDefault)
            {
                if (e.Column == ImageColumn.GridColumn)
                {
                    // When ShowIcon is false, ImageType.Transparent is given instead of null, so
                    // the image formatter still receives an ImageType.
                    e.Value = surr.ShowIcon ? csObject.GetImageType() : ImageType.Transparent;
                }
                else if (e.Column == TypeColumn.GridColumn)
                {
                    e.Value = string.Empty;
                }
                else if (e.Column == IdColumn.GridColumn)
                {
                    e.Value = null;
                }
                else if (e.Column == FolderColumn.GridColumn)
                {
                    e.Value = null;
                }
            }
            else
            {
                if (e.Column == ImageColumn.GridColumn)
                {
                    e.Value = csObject.GetImageType();
                }
                else if (e.Column == TypeColumn.GridColumn)
                {
                    // For a resource, the type name comes from its Type; for any other object it
                    // comes from ObjectType.
                    e.Value = e.Row is IResource res ? res.Type.GetCsObjectInfo().Name : csObject.ObjectType.GetCsObjectInfo().Name;
                }
                else if (e.Column == IdColumn.GridColumn)
                {
                    e.Value = csObject.Id;
                }
                else if (e.Column == FolderColumn.GridColumn)
                {
                    // The cell holds the folder id. The folder column's display-text comparer
                    // makes sorting follow the formatted text rather than this number.
                    e.Value = csObject.GetFolderId();
                }
            }
        }

        void _gridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Rows whose item is an IEnableable with IsEnabled false are drawn in the disabled
            // colour. HighPriority lets that colour win over the focused and selected row
            // appearance.
            var item = _gridView.GetRow(e.RowHandle) as IEnableable;
            // For a row that is not IEnableable, item is null and the comparison yields null
            // rather than false, so the row keeps its normal colours.
            if (item?.IsEnabled == false)
            {
                e.Appearance.ForeColor = UiGlobals.DisabledTextColor;
                e.HighPriority = true;
            }
        }

        void createDropDownButton_ShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
            // No popup exists when there was only one Create action, so the drop-down then does
            // nothing.
            if (_dxCreatePopupMenu != null)
            {
                // The popup is drawn with the application's default look and feel, so it follows
                // the current skin.
                var visualStyle = UserLookAndFeel.Default;
                // This handler is only ever attached to the create drop-down button, so the sender
                // is always a Control.
                var control = (Control)sender;
                // The popup opens at the button's left edge, one pixel below its bottom.
                var point = new Point(0, control.Height + 1);
                ((IDXDropDownControl)_dxCreatePopupMenu).Show(new SkinMenuManager(visualStyle), control, point);
            }
        }

        void FolderItemsTable_SelectedItemsChanged(object sender, System.EventArgs e)
        {
            // GetSelectedFolders may return null; the line below handles that case separately from
            // an empty selection.
            var ids = ((FolderItemsTable2)sender).GetSelectedFolders();
            // Null is passed through so that "no folder selection" switches the filter off. An
            // empty selection is different: it hides all rows. A HashSet keeps the per-row
            // Contains lookup cheap.
            _folderIds = ids == null ? null : new HashSet<int>(ids);

            // Refreshing the data source makes the grid run CustomRowFilter again with the new
            // folder set.
            _gridView.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// A double click acts like OK. If the view model has no OkCommand, nothing happens.
        /// </summary>
        void GridRowDoubleClicked(object sender, RowDoubleClickedEventArgs e)
        {
            ((GridSelectorViewModelBase)ViewModel).OkCommand?.Execute(null);
        }

        /// <summary>
        /// Receives the non-default Create actions. An empty sequence leaves _dxCreatePopupMenu
        /// unchanged, and the drop-down handler then does nothing.
        /// </summary>
        void InitializeCreatePopupMenu(IEnumerable<UserAction> actions)
        {
            // The sequence is materialised once, because it is enumerated twice: by Any and by the
            // loop.
            var actionsList = actions as IList<UserAction> ?? actions.ToList();
            if (actionsList.Any())
            {
                _dxCreatePopupMenu = new DXPopupMenu
                {
                    MenuViewType = MenuViewType.Menu,
                };

                // Registering the popup with ControlBindings ties its lifetime to the current
                // binding, so ControlBindings.Clear releases it.
                ControlBindings.Register(_dxCreatePopupMenu);

                foreach (var a in actionsList)
                {
                    var mi = new DXMenuItem();
                    // Each menu item runs its action as a command. Its Caption follows the
                    // action's Text in both directions on every property change.
                    ControlBindings.AddCommandBinding(mi, a);
                    ControlBindings.AddNotifyPropertyChangedBinding(mi, x => x.Caption, a, x => x.Text, modelToViewUpdate: ControlUpdateMode.OnPropertyChanged, viewToModelUpdate: ControlUpdateMode.OnPropertyChanged);

                    _dxCreatePopupMenu.Items.Add(mi);
                }
            }
        }

        void OnViewModelBinding(object sender, System.EventArgs e)
        {
            var vm = (GridSelectorViewModelBase)ViewModel;
            // The toggle is shown only when the session allows folders and the view model says
            // folders apply; otherwise it is hidden.
            _folderFilterToggle.Visible = Globals.CurrentSession.IsFoldersAllowed && vm.IsFolderApplicable;
            // The folder toggle starts unchecked on every binding. Its CheckedChanged handler then
            // hides the folder panel, even though the designer default is checked.
            _folderFilterToggle.Checked = false;

            if (vm.FolderFilterViewModel != null)
            {
                // Assigning the folder view model fills the left panel's tree.
                // OnViewModelUnbinding sets it back to null.
                _folderFilterView.ViewModel = vm.FolderFilterViewModel;
                vm.FolderFilterViewModel.FolderItemsTable.SelectedItemsChanged += FolderItemsTable_SelectedItemsChanged;
                // The unsubscribe is registered with ControlBindings, so it goes away together
                // with the other bindings when ControlBindings.Clear runs on unbinding.
                ControlBindings.Register(new Infrastructure.Bindings.DisposeAction(() =>
                    {
                        vm.FolderFilterViewModel.FolderItemsTable.SelectedItemsChanged -= FolderItemsTable_SelectedItemsChanged;
                    }));
            }

            // Each icon button and footer button runs the matching command of the bound view
            // model.
            ControlBindings.AddCommandBinding(_delete, vm, x => x.DeleteCommand);
            ControlBindings.AddCommandBinding(_edit, vm, x => x.EditCommand);

            ControlBindings.AddCommandBinding(_okButton, vm, x => x.OkCommand);
            ControlBindings.AddCommandBinding(_cancelButton, vm, x => x.CancelCommand);

            // Only Create actions are used here; actions of any other type are ignored by this
            // view. Example: with A, B (IsDefault) and C, the button shows B and the popup lists A
            // and C. With only A, the button shows A, the arrow is hidden and no popup is built.
            var actions = vm.Actions
                .Where(x => x.ActionType == UserActionType.Create)
                .ToList();

            if (actions.Count > 0)
            {
                // The create button runs the action marked IsDefault, or the first Create action
                // if none is marked. Every other Create action goes into the drop-down popup. With
                // a single action, the arrow is hidden and no popup menu is built.
                var defaultAction = actions.FirstOrDefault(x => x.IsDefault) ?? actions.First();
                var createDropDownButton = new GarvanexDropDownButton
                {
                    Image = Images.icon_16_add,
                    Text = defaultAction.Text,
                    DropDownArrowStyle = actions.Count == 1 ? DropDownArrowStyle.Hide : DropDownArrowStyle.Show,
                    GarvanexControlProperties =
                    {
                        ControlStyle = ControlStyleKind.SecondaryActionButtonStyle,
                        UiStyleConrtollerStyle = Style.LabelButtonStyle
                    },
                    AutoSize = true,
                };
                Ui.ApplyControlStyle(createDropDownButton);
                Ui.ScaleToContainer(createDropDownButton, this);

                // Binding Text means a rename of the default action updates the button caption
                // while the view is bound.
                ControlBindings.AddBinding(createDropDownButton, x => x.Text, defaultAction, y => y.Text);
                ControlBindings.AddCommandBinding(createDropDownButton, defaultAction);
                _customControlsPanel.Controls.Add(createDropDownButton);
                // The create button and its popup belong to this binding only, so they go away
                // together with the other bindings when ControlBindings.Clear runs on unbinding.
                ControlBindings.Register(new Infrastructure.Bindings.DisposeAction(() =>
                    {
                        _customControlsPanel.Controls.Remove(createDropDownButton);
                        createDropDownButton.Dispose();
                        _dxCreatePopupMenu = null;
                    }));

                // The default action is excluded from the popup by Equals, so an action equal to
                // the default is left out as well.
                InitializeCreatePopupMenu(actions.Where(x => !Equals(x, defaultAction)));
                // Subscribed after the popup is built, so the first drop-down finds the popup
                // already in place when one exists.
                createDropDownButton.ShowDropDownControl += createDropDownButton_ShowDropDownControl;
            }

            // The folder column is shown only when the session allows folders and the view model
            // says folders apply. This narrows the session-only check made in the constructor.
            FolderColumn.SetAllowed(Globals.CurrentSession.IsFoldersAllowed && vm.IsFolderApplicable);

            // This runs after every column has been added and allowed, so all visible captions get
            // capitalised.
            _gridView.CapitalizeColumnCaptions();

            // Multi-select is only ever switched on here. A view reused with a single-select view
            // model keeps multi-select.
            if (vm.IsMultiSelect && !_gridView.OptionsSelection.MultiSelect)
            {
                _gridView.MultiSelect();
            }

            // Current is captured before the data source is assigned and written back afterwards.
            // That way the item that was current before binding is still current once the grid is
            // attached.
            var current = vm.Current;

            // The grid's DataSource and the list indexed by the row filter are the same object,
            // vm.Items.
            _grid.DataSource = vm.Items;
            GridViewHandler.DataSource = vm;

            // When Current was null before binding, whatever the grid set during attachment is
            // kept.
            if (current != null)
            {
                vm.Current = current;
            }

            // When the view model can hold a selection and has none, the current item becomes the
            // selection. This means OK works on a single-row pick without an explicit click. If
            // there is no current item either, the null or empty list is passed on unchanged.
            var svm = vm as ISelectItems;
            System.Collections.IList selected = svm?.GetSelectedItems();
            if (svm != null)
            {
                // Example: if the selection is empty and Current is row X, the selection becomes
                // [X].
                if (selected == null || selected.Count == 0)
                {
                    if (vm.Current != null)
                    {
                        selected = new object[] { vm.Current };
                    }
                }

                // SetSelectedItems is called whenever the view model is ISelectItems, even when
                // the list is unchanged.
                svm.SetSelectedItems(selected);
            }

            // Called after the data source, Current and the selection are all in place.
            GridViewHandler.UpdateGridView();

            // Scrolling is deferred with BeginInvoke so it runs after the grid has laid out the
            // new rows. Run immediately, FocusedRowHandle could point at a row that is not yet
            // positioned.
            BeginInvoke((Action)(() => _gridView.MakeRowVisible(_gridView.FocusedRowHandle)));
        }

        void _folderFilterToggle_CheckedChanged(object sender, System.EventArgs e)
        {
            // Panel2 alone shows only the grid area; Both also shows the folder tree in Panel1.
            _container.PanelVisibility = _folderFilterToggle.Checked
                ? SplitPanelVisibility.Both
                : SplitPanelVisibility.Panel2;

            // The row filter reads the toggle state, so the rows have to be filtered again
            // whenever it changes.
            _gridView.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// The folder view is detached first. Clearing ControlBindings then runs each dispose
        /// action registered in OnViewModelBinding: removing the folder handler, removing and
        /// disposing the create button, and resetting the popup field.
        /// </summary>
        void OnViewModelUnbinding(object sender, System.EventArgs e)
        {
            _folderFilterView.ViewModel = null;
            ControlBindings.Clear();
        }

        /// <summary>
        /// Builds the layout. A footer at the bottom holds the custom-controls panel on the left,
        /// where the create button goes, and the OK and Cancel buttons on the right. A split
        /// container fills the rest, with the folder view in Panel1. Panel2 holds the caption, the
        /// edit and delete buttons and the folder toggle above the grid.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(CsObjectSelectorView));
            _bottomPanel = new GarvanexPanel();
            _footer = new GarvanexViewFooterControl();
            _bottomTableLayout = new GarvanexTableLayoutPanel();
            RightCommandPanel = new GarvanexFlowLayoutPanel();
            _okButton = new GarvanexSimpleButton();
            _cancelButton = new GarvanexSimpleButton();
            _commandPanel = new Panel();
            LeftCommandPanel = new Panel();
            _customControlsPanel = new GarvanexFlowLayoutPanel();
            _container = new GarvanexSplitContainer();
            _folderFilterView = new FolderFilterView();
            _grid = new GarvanexGridControl();
            _gridView = new GarvanexGridView();
            _topTable = new GarvanexTableLayoutPanel();
            _rightActionLayout = new GarvanexFlowLayoutPanel();
            _edit = new GarvanexIconButton();
            _delete = new GarvanexIconButton();
            _folderFilterToggle = new GarvanexLabelCheckButton();
            _leftActionLayout = new GarvanexFlowLayoutPanel();
            _caption = new GarvanexLabel();
            _topLine = new GarvanexLine();
            ((ISupportInitialize)_bottomPanel).BeginInit();
            _footer.Panel.SuspendLayout();
            _footer.SuspendLayout();
            _bottomTableLayout.SuspendLayout();
            RightCommandPanel.SuspendLayout();
            _commandPanel.SuspendLayout();
            LeftCommandPanel.SuspendLayout();
            ((ISupportInitialize)_container).BeginInit();
            ((ISupportInitialize)_container.Panel1).BeginInit();
            _container.Panel1.SuspendLayout();
            ((ISupportInitialize)_container.Panel2).BeginInit();
            _container.Panel2.SuspendLayout();
            _container.SuspendLayout();
            ((ISupportInitialize)_grid).BeginInit();
            ((ISupportInitialize)_gridView).BeginInit();
            _topTable.SuspendLayout();
            _rightActionLayout.SuspendLayout();
            _leftActionLayout.SuspendLayout();
            SuspendLayout();
            //
            // _bottomPanel
            //
            _bottomPanel.AutoSize = true;
            _bottomPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _bottomPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _bottomPanel.ContentImageOffset = new Point(0, 0);
            _bottomPanel.Dock = DockStyle.Bottom;
            _bottomPanel.Location = new Point(0, 346);
            _bottomPanel.Margin = new Padding(0);
            _bottomPanel.Name = "_bottomPanel";
            _bottomPanel.Size = new System.Drawing.Size(707, 0);
            _bottomPanel.TabIndex = 13;
            //
            // _footer
            //
            _footer.AutoSize = true;
            _footer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _footer.Dock = DockStyle.Bottom;
            _footer.Location = new Point(0, 346);
            _footer.Name = "_footer";
            //
            // _footer.Panel
            //
            _footer.Panel.AutoSize = true;
            _footer.Panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _footer.Panel.BackColor = Color.WhiteSmoke;
            _footer.Panel.Controls.Add(_bottomTableLayout);
            _footer.Panel.Dock = DockStyle.Fill;
            _footer.Panel.Location = new Point(0, 1);
            _footer.Panel.Margin = new Padding(0);
            _footer.Panel.Name = "Panel";
            _footer.Panel.Size = new System.Drawing.Size(707, 60);
            _footer.Panel.TabIndex = 1;
            _footer.Size = new System.Drawing.Size(707, 61);
            _footer.TabIndex = 14;
            //
            // _bottomTableLayout
            //
            _bottomTableLayout.AutoSize = true;
            _bottomTableLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _bottomTableLayout.BackColor = Color.Transparent;
            _bottomTableLayout.ColumnCount = 2;
            _bottomTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _bottomTableLayout.ColumnStyles.Add(new ColumnStyle());
            _bottomTableLayout.Controls.Add(RightCommandPanel, 1, 0);
            _bottomTableLayout.Controls.Add(_commandPanel, 0, 0);
            _bottomTableLayout.Dock = DockStyle.Fill;
            _bottomTableLayout.LineColor = Color.Empty;
            _bottomTableLayout.LineWidth = 0F;
            _bottomTableLayout.Location = new Point(0, 0);
            _bottomTableLayout.Margin = new Padding(0);
            _bottomTableLayout.Name = "_bottomTableLayout";
            _bottomTableLayout.RowCount = 1;
            _bottomTableLayout.RowStyles.Add(new RowStyle());
            _bottomTableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _bottomTableLayout.Size = new System.Drawing.Size(707, 60);
            _bottomTableLayout.TabIndex = 13;
            //
            // RightCommandPanel
            //
            RightCommandPanel.AutoSize = true;
            RightCommandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            RightCommandPanel.Controls.Add(_okButton);
            RightCommandPanel.Controls.Add(_cancelButton);
            RightCommandPanel.GarvanexControlProperties.ControlStyle = ControlStyleKind.FooterPanelStyle;
            RightCommandPanel.Dock = DockStyle.Bottom;
            RightCommandPanel.Location = new Point(457, 0);
            RightCommandPanel.Margin = new Padding(0);
            RightCommandPanel.Name = "RightCommandPanel";
            RightCommandPanel.Padding = new Padding(15, 10, 15, 10);
            RightCommandPanel.Size = new System.Drawing.Size(250, 60);
            RightCommandPanel.TabIndex = 0;
            RightCommandPanel.WrapContents = false;
            //
            // _okButton
            //
            _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _okButton.AutoSize = true;
            _okButton.GarvanexControlProperties.ControlStyle = ControlStyleKind.FooterButtonStyle;
            _okButton.GarvanexControlProperties.UiStyleConrtollerStyle = Style.LabelButtonStyle;
            _okButton.Location = new Point(20, 15);
            _okButton.Margin = new Padding(5);
            _okButton.MinimumSize = new System.Drawing.Size(100, 30);
            _okButton.Name = "_okButton";
            _okButton.Padding = new Padding(10, 0, 10, 0);
            _okButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            _okButton.Size = new System.Drawing.Size(100, 30);
            _okButton.TabIndex = 0;
            _okButton.Text = "OK";
            //
            // _cancelButton
            //
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.AutoSize = true;
            _cancelButton.GarvanexControlProperties.ControlStyle = ControlStyleKind.FooterButtonStyle;
            _cancelButton.GarvanexControlProperties.UiStyleConrtollerStyle = Style.LabelButtonStyle;
            _cancelButton.Location = new Point(130, 15);
            _cancelButton.Margin = new Padding(5);
            _cancelButton.MinimumSize = new System.Drawing.Size(100, 30);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Padding = new Padding(10, 0, 10, 0);
            _cancelButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            _cancelButton.Size = new System.Drawing.Size(100, 30);
            _cancelButton.TabIndex = 1;
            _cancelButton.Text = "Cancel";
            //
            // _commandPanel
            //
            _commandPanel.AutoSize = true;
            _commandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _commandPanel.Controls.Add(LeftCommandPanel);
            _commandPanel.Dock = DockStyle.Fill;
            _commandPanel.Location = new Point(0, 0);
            _commandPanel.Margin = new Padding(0);
            _commandPanel.Name = "_commandPanel";
            _commandPanel.Size = new System.Drawing.Size(457, 60);
            _commandPanel.TabIndex = 11;
            //
            // LeftCommandPanel
            //
            LeftCommandPanel.AutoSize = true;
            LeftCommandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            LeftCommandPanel.BackColor = Color.Transparent;
            LeftCommandPanel.Controls.Add(_customControlsPanel);
            LeftCommandPanel.Dock = DockStyle.Fill;
            LeftCommandPanel.Location = new Point(0, 0);
            LeftCommandPanel.Margin = new Padding(0);
            LeftCommandPanel.Name = "LeftCommandPanel";
            LeftCommandPanel.Size = new System.Drawing.Size(457, 60);
            LeftCommandPanel.TabIndex = 0;
            //
            // _customControlsPanel
            //
            _customControlsPanel.GarvanexControlProperties.ControlStyle = ControlStyleKind.FooterPanelStyle;
            _customControlsPanel.Dock = DockStyle.Fill;
            _customControlsPanel.Location = new Point(0, 0);
            _customControlsPanel.Margin = new Padding(0);
            _customControlsPanel.Name = "_customControlsPanel";
            _customControlsPanel.Padding = new Padding(15, 10, 15, 10);
            _customControlsPanel.Size = new System.Drawing.Size(457, 60);
            _customControlsPanel.TabIndex = 6;
            //
            // _container
            //
            _container.Dock = DockStyle.Fill;
            _container.Location = new Point(0, 0);
            _container.Name = "_container";
            _container.Panel1.Controls.Add(_folderFilterView);
            _container.Panel1.Text = "Panel1";
            _container.Panel2.Controls.Add(_grid);
            _container.Panel2.Controls.Add(_topTable);
            _container.Panel2.Text = "Panel2";
            _container.Size = new System.Drawing.Size(707, 346);
            _container.SplitterPosition = 250;
            _container.TabIndex = 16;
            _container.Text = "garvanexSplitContainer1";
            //
            // _folderFilterView
            //
            _folderFilterView.Dock = DockStyle.Fill;
            _folderFilterView.Location = new Point(0, 0);
            _folderFilterView.Margin = new Padding(2, 3, 2, 3);
            _folderFilterView.Name = "_folderFilterView";
            _folderFilterView.Size = new System.Drawing.Size(250, 346);
            _folderFilterView.TabIndex = 1;
            //
            // _grid
            //
            _grid.Cursor = Cursors.Default;
            _grid.Dock = DockStyle.Fill;
            _grid.Location = new Point(0, 51);
            _grid.MainView = _gridView;
            _grid.Margin = new Padding(0);
            _grid.Name = "_grid";
            _grid.Size = new System.Drawing.Size(456, 295);
            _grid.TabIndex = 12;
            _grid.ViewCollection.AddRange(new BaseView[] { _gridView });
            //
            // _gridView
            //
            _gridView.AllowGroupSelectionWhenNoChildrenSelected = false;
            _gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _gridView.DrawGroupLines = false;
            _gridView.EnableInvertSelection = null;
            _gridView.GridControl = _grid;
            _gridView.HotTrackBackColor = Color.Empty;
            _gridView.IsGroupHotTrackEnabled = true;
            _gridView.IsHotTrackEnabled = true;
            _gridView.MaxRowHeight = 0;
            _gridView.MinRowHeight = 0;
            _gridView.Name = "_gridView";
            _gridView.NoDataText = null;
            _gridView.QuickSearchGridColumn = null;
            //
            // _topTable
            //
            _topTable.AutoSize = true;
            _topTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _topTable.ColumnCount = 3;
            _topTable.ColumnStyles.Add(new ColumnStyle());
            _topTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _topTable.ColumnStyles.Add(new ColumnStyle());
            _topTable.Controls.Add(_rightActionLayout, 2, 0);
            _topTable.Controls.Add(_leftActionLayout, 0, 0);
            _topTable.Controls.Add(_topLine, 0, 1);
            _topTable.Dock = DockStyle.Top;
            _topTable.LineColor = Color.Empty;
            _topTable.LineWidth = 0F;
            _topTable.Location = new Point(0, 0);
            _topTable.Margin = new Padding(0);
            _topTable.MinimumSize = new System.Drawing.Size(190, 0);
            _topTable.Name = "_topTable";
            _topTable.RowCount = 2;
            _topTable.RowStyles.Add(new RowStyle());
            _topTable.RowStyles.Add(new RowStyle());
            _topTable.Size = new System.Drawing.Size(456, 51);
            _topTable.TabIndex = 16;
            //
            // _rightActionLayout
            //
            _rightActionLayout.AutoSize = true;
            _rightActionLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _rightActionLayout.Controls.Add(_edit);
            _rightActionLayout.Controls.Add(_delete);
            _rightActionLayout.Controls.Add(_folderFilterToggle);
            _rightActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.ToolbarPanelStyle;
            _rightActionLayout.Dock = DockStyle.Fill;
            _rightActionLayout.Location = new Point(321, 0);
            _rightActionLayout.Margin = new Padding(0);
            _rightActionLayout.Name = "_rightActionLayout";
            _rightActionLayout.Padding = new Padding(0, 5, 10, 5);
            _rightActionLayout.Size = new System.Drawing.Size(135, 50);
            _rightActionLayout.TabIndex = 1;
            _rightActionLayout.WrapContents = false;
            //
            // _edit
            //
            _edit.Appearance.Image = (Image)resources.GetObject("_edit.Appearance.Image");
            _edit.Appearance.Options.UseDisabledImage = true;
            _edit.Appearance.Options.UseHoverImage = true;
            _edit.Appearance.Options.UseImage = true;
            _edit.Appearance.Options.UsePressedImage = true;
            _edit.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            _edit.GarvanexControlProperties.UiStyleConrtollerStyle = Style.IconButtonStyle;
            _edit.DialogResult = DialogResult.None;
            _edit.Dock = DockStyle.Fill;
            _edit.Image = Images.icon_16_details;
            _edit.ImageAlignToText = ImageAlignToText.RightCenter;
            _edit.Location = new Point(5, 10);
            _edit.Margin = new Padding(5);
            _edit.MinimumSize = new System.Drawing.Size(30, 30);
            _edit.Name = "_edit";
            _edit.Size = new System.Drawing.Size(30, 30);
            _edit.TabIndex = 0;
            //
            // _delete
            //
            _delete.Appearance.Image = (Image)resources.GetObject("_delete.Appearance.Image");
            _delete.Appearance.Options.UseDisabledImage = true;
            _delete.Appearance.Options.UseHoverImage = true;
            _delete.Appearance.Options.UseImage = true;
            _delete.Appearance.Options.UsePressedImage = true;
            _delete.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            _delete.GarvanexControlProperties.UiStyleConrtollerStyle = Style.IconButtonStyle;
            _delete.DialogResult = DialogResult.None;
            _delete.Dock = DockStyle.Fill;
            _delete.Image = Images.icon_16_delete;
            _delete.ImageAlignToText = ImageAlignToText.RightCenter;
            _delete.Location = new Point(45, 10);
            _delete.Margin = new Padding(5);
            _delete.MinimumSize = new System.Drawing.Size(30, 30);
            _delete.Name = "_delete";
            _delete.Size = new System.Drawing.Size(30, 30);
            _delete.TabIndex = 1;
            //
            // _folderFilterToggle
            //
            _folderFilterToggle.Appearance.Image = (Image)resources.GetObject("_folderFilterToggle.Appearance.Image");
            _folderFilterToggle.Appearance.Options.UseDisabledImage = true;
            _folderFilterToggle.Appearance.Options.UseHoverImage = true;
            _folderFilterToggle.Appearance.Options.UseImage = true;
            _folderFilterToggle.Appearance.Options.UsePressedImage = true;
            _folderFilterToggle.Checked = true;
            _folderFilterToggle.GarvanexControlProperties.ControlStyle = ControlStyleKind.ToggleButtonStyle;
            _folderFilterToggle.DialogResult = DialogResult.None;
            _folderFilterToggle.Image = Images.icon_16_folder_tree;
            _folderFilterToggle.Location = new Point(90, 10);
            _folderFilterToggle.Margin = new Padding(10, 5, 5, 5);
            _folderFilterToggle.MinimumSize = new System.Drawing.Size(30, 30);
            _folderFilterToggle.Name = "_folderFilterToggle";
            _folderFilterToggle.Size = new System.Drawing.Size(30, 30);
            _folderFilterToggle.TabIndex = 2;
            //
            // _leftActionLayout
            //
            _leftActionLayout.AutoSize = true;
            _leftActionLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _leftActionLayout.Controls.Add(_caption);
            _leftActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.ToolbarPanelStyle;
            _leftActionLayout.Dock = DockStyle.Fill;
            _leftActionLayout.Location = new Point(0, 0);
            _leftActionLayout.Margin = new Padding(0);
            _leftActionLayout.Name = "_leftActionLayout";
            _leftActionLayout.Padding = new Padding(10, 5, 10, 5);
            _leftActionLayout.Size = new System.Drawing.Size(66, 50);
            _leftActionLayout.TabIndex = 0;
            _leftActionLayout.WrapContents = false;
            //
            // _caption
            //
            _caption.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            _caption.GarvanexControlProperties.ControlStyle = ControlStyleKind.TitleLabelStyle;
            _caption.GarvanexControlProperties.UiStyleConrtollerStyle = Style.TitleStyle;
            _caption.Dock = DockStyle.Fill;
            _caption.Location = new Point(15, 10);
            _caption.Margin = new Padding(5);
            _caption.MinimumSize = new System.Drawing.Size(0, 30);
            _caption.Name = "_caption";
            _caption.Size = new System.Drawing.Size(36, 30);
            _caption.TabIndex = 1;
            _caption.Text = "Items";
            //
            // _topLine
            //
            _topLine.AutoSize = true;
            _topLine.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _topTable.SetColumnSpan(_topLine, 3);
            _topLine.Dock = DockStyle.Top;
            _topLine.LineWidth = 1;
            _topLine.Location = new Point(0, 50);
            _topLine.Margin = new Padding(0);
            _topLine.Name = "_topLine";
            _topLine.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            _topLine.Size = new System.Drawing.Size(456, 1);
            _topLine.TabIndex = 2;
            //
            // CsObjectSelectorView
            //
            Controls.Add(_container);
            Controls.Add(_bottomPanel);
            Controls.Add(_footer);
            Name = "CsObjectSelectorView";
            Size = new System.Drawing.Size(707, 407);
            ((ISupportInitialize)_bottomPanel).EndInit();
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
            LeftCommandPanel.ResumeLayout(false);
            ((ISupportInitialize)_container.Panel1).EndInit();
            _container.Panel1.ResumeLayout(false);
            ((ISupportInitialize)_container.Panel2).EndInit();
            _container.Panel2.ResumeLayout(false);
            _container.Panel2.PerformLayout();
            ((ISupportInitialize)_container).EndInit();
            _container.ResumeLayout(false);
            ((ISupportInitialize)_grid).EndInit();
            ((ISupportInitialize)_gridView).EndInit();
            _topTable.ResumeLayout(false);
            _topTable.PerformLayout();
            _rightActionLayout.ResumeLayout(false);
            _rightActionLayout.PerformLayout();
            _leftActionLayout.ResumeLayout(false);
            _leftActionLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

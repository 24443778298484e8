/*
 * Grid selector for ICSObject rows. It provides three reusable unbound columns (image, type name
 * and id) and fills them from each row in the unbound-data handler. Subclasses choose which
 * columns to add, and ServerStorageSelectorView adds image, title, id and type. On Load, the view
 * model's Create actions become a drop-down button. The default action drives the button, and any
 * other actions fill a popup menu shown under it. Default surrogate rows get a blank type and a
 * null id.
 */
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using static Garvanex.Controls.UiGlobals;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.TableViews;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Garvanex.Data.ServerDataExtensions;

namespace Garvanex.Shell.Views.Common
{
    public class CommandGridSelectorView<T> : GridSelectorViewBase<T> where T : ICSObject
    {
        /// <summary>
        /// These columns are created here but not added to the grid; a subclass must add them with
        /// AddColumn for them to appear.
        /// </summary>
        protected readonly GridColumnBinder _idColumn;
        protected readonly GridColumnBinder _imageColumn;
        protected readonly GridColumnBinder _typeColumn;
        private DXPopupMenu _dxCreatePopupMenu;

        public CommandGridSelectorView()
        {
            _imageColumn = GridViewBinder.NewColumn(GridColumnType.Image, null, 30, UnboundColumnType.Integer)
                .FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter)
                .AllowHtmlDraw(ImageStore16.ImageCollection)
                .SetFixedWidth()
                .Search(false);

            _typeColumn = GridViewBinder.NewColumn(GridColumnType.Search,
                Garvanex.Shell.Properties.Resources
                    .ResourceView_UnboundTypeColumn_Caption, 200, UnboundColumnType.String);

            // The id column's visibility comes from the ShowIds setting, read once when the view
            // is constructed.
            _idColumn = GridViewBinder.NewColumn<int>(GridColumnType.Search,
                    Garvanex.Shell.Properties.Resources
                        .ResourceView_UnboundIdColumn_Caption, 75, UnboundColumnType.Integer)
                .FormatWith(Globals.Formatters.IdFormatter)
                .Do(x => x.GridColumn.Visible = Settings.Default.ShowIds);

            _gridView.CapitalizeColumnCaptions();
            _gridView.CustomUnboundColumnData += _gridView_CustomUnboundColumnData;
            // The create button is built on Load rather than in the constructor because it needs
            // ViewModel.Actions.
            Load += ResourceView_Load;
        }

        private void ResourceView_Load(object sender, EventArgs e)
        {
            // Without a view model, neither the create button nor the focused-row scroll happens.
            if (ViewModel == null)
            {
                return;
            }
            
            var createActions = ViewModel.Actions.Where(x => x.ActionType == UserActionType.Create).ToList();
            if (createActions.Count > 0)
            {
                // The default is the action flagged IsDefault, or else the first one. For example,
                // with [A, B (default), C], B drives the button and A and C go into the menu. The
                // arrow is hidden when there is only one action.
                var defaultAction = createActions.FirstOrDefault(x => x.IsDefault) ?? createActions.First();
                var createDropDownButton = new GarvanexDropDownButton
                {
                    Image = Images.icon_16_add,
                    Text = defaultAction.Text,
                    DropDownArrowStyle = createActions.Count == 1 ? DropDownArrowStyle.Hide : DropDownArrowStyle.Show
                };
                ((GarvanexControlProperties)createDropDownButton.GarvanexControlProperties).ControlStyle = ControlStyleKind.ToolStripButton;
                createDropDownButton.GarvanexControlProperties.UiStyleConrtollerStyle = Style.InputLabel;
                createDropDownButton.AutoSize = true;
                Ui.ApplyControlStyle(createDropDownButton);
                Ui.ScaleToContainer(createDropDownButton, this);

                // This binding keeps the button caption in step with later changes to the action's
                // Text.
                ControlBindings.AddBinding(createDropDownButton, x => x.Text, defaultAction, x => x.Text);
                ControlBindings.AddCommandBinding(createDropDownButton, defaultAction);
                _customControlsPanel.Controls.Add(createDropDownButton);

                // The default action is left out because the button itself already runs it.
                InitializeCreatePopupMenu(createActions.Where(x => !Equals(x, defaultAction)));
                createDropDownButton.ShowDropDownControl += createDropDownButton_ShowDropDownControl;
            }
            
            // BeginInvoke queues the scroll on the UI message loop, so it runs after Load returns.
            BeginInvoke(new System.Action(() => _gridView.MakeRowVisible(_gridView.FocusedRowHandle)));
        }

        /// <summary>
        /// The menu is null when only the default action exists, and then opening the drop-down
        /// shows nothing.
        /// </summary>
        private void createDropDownButton_ShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
            if (_dxCreatePopupMenu != null)
            {
                var lookAndFeel = UserLookAndFeel.Default;
                var control = (Control)sender;
                // Places the menu at the control's left edge, one pixel below its bottom.
                var point = new Point(0, control.Height + 1);
                _dxCreatePopupMenu.Show(new SkinMenuManager(lookAndFeel), control, point);
            }
        }

        private void InitializeCreatePopupMenu(IEnumerable<UserAction> actions)
        {
            // Materializes the sequence once so that Any and foreach do not enumerate it twice.
            var actionList = actions as IList<UserAction> ?? actions.ToList();
            if (actionList.Any())
            {
                _dxCreatePopupMenu = new DXPopupMenu
                {
                    MenuViewType = MenuViewType.Menu
                };

                ControlBindings.Register(_dxCreatePopupMenu);

                foreach (var action in actionList)
                {
                    var item = new DXMenuItem();
                    ControlBindings.AddCommandBinding(item, action);
                    // Binding the caption to the action's Text through property-change
                    // notification keeps menu labels current.
                    ControlBindings.AddNotifyPropertyChangedBinding(item, x => x.Caption, action, x => x.Text);
                    _dxCreatePopupMenu.Items.Add(item);
                }
            }
        }

        private void _gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only value requests are answered; edits pushed back into unbound columns are
            // ignored.
            if (!e.IsGetData) return;
            var row = (ICSObject)e.Row;
            // A default surrogate shows its icon only when ShowIcon is set, otherwise Void. Its
            // type is empty and its id is null, so the id cell stays blank.
            if (e.Row is ICsObjectSurrogate surrogate && surrogate.IsDefault)
            {
                if (e.Column == _imageColumn.GridColumn)
                {
                    e.Value = surrogate.ShowIcon ? row.GetImageType() : ImageType.Void;
                }
                else if (e.Column == _typeColumn.GridColumn)
                {
                    e.Value = string.Empty;
                }
                else if (e.Column == _idColumn.GridColumn)
                {
                    e.Value = null;
                }
            }
            else
            {
                if (e.Column == _imageColumn.GridColumn)
                {
                    e.Value = row.GetImageType();
                }
                else if (e.Column == _typeColumn.GridColumn)
                {
                    // Resources show the name of their resource Type; every other object shows the
                    // name of its ObjectType.
                    e.Value = e.Row is IResource resource
                        ? resource.Type.GetCsObjectInfo().Name
                        : row.ObjectType.GetCsObjectInfo().Name;
                }
                else if (e.Column == _idColumn.GridColumn)
                {
                    e.Value = row.Id;
                }
            }
        }
    }

    public class ServerStorageSelectorView : CommandGridSelectorView<ServerStorage>
    {
        public ServerStorageSelectorView()
        {
            // Columns are listed in display order: image, title, id, then type.
            GridViewBinder
                .AddColumn(_imageColumn)
                .AddColumn(c => c
                    .NewColumn<ServerStorage, string>(GridColumnType.Search, Garvanex.Shell.Properties.Resources
                        .ResourceView_TitleColumn_Caption, 200,
                        x => x.Title)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.DisplayText))
                .AddColumn(_idColumn)
                .AddColumn(_typeColumn);
        }
    }
}

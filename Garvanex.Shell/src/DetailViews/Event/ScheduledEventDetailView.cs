/*
 * Adds the schedule editors below the shared event editors: a type lookup, an interval box, a
 * calendar picked by command, and a read-only grid of day-and-time rows with add, edit and remove
 * buttons. The grid's selection is pushed into the view model as indexes into Items, and the
 * commands are re-checked so edit and remove follow the selection. The grid is attached to Items
 * on binding and detached on unbinding. The base page clears the other bindings.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Page of a scheduled event: the shared event fields, whether it fires at times of the week or
    /// periodically, the interval, the user calendar and the list of times with its commands.
    /// </summary>
    public class ScheduledEventDetailView : DefaultEventDetailView
    {
        private readonly GarvanexLookupEditBox2 _type;
        private readonly GarvanexTextBox _interval;
        private readonly GarvanexIconEditBox _userCalendar;
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly Controls.Controls.GarvanexSimpleButton _add;
        private readonly Controls.Controls.GarvanexSimpleButton _edit;
        private readonly Controls.Controls.GarvanexSimpleButton _remove;

        public ScheduledEventDetailView()
        {
            // Offers every ScheduledEventType value, each shown by its display name.
            _type = AddLookup(Resources.ScheduledEventDetailView_Type_Caption,
                Enum.GetValues(typeof(ScheduledEventDetailViewModel.ScheduledEventType)).Cast<ScheduledEventDetailViewModel.ScheduledEventType>().ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter));
            _interval = AddTextBox(Resources.ScheduledEventDetailView_Interval_Caption);
            _userCalendar = AddEditor(new GarvanexIconEditBox { Name = "_userCalendar", Caption = Resources.ScheduledEventDetailView_UserCalendar_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });

            // The height is fixed at 160, and AutoSize is switched off when the grid is added so
            // it keeps that height.
            _grid = new GarvanexGridControl { Name = "_grid", Height = 160 };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            // Rows change only through the add, edit and remove commands, and several rows may be
            // selected at once.
            _gridView.DefaultUi().MultiSelect().Readonly();
            // The day column shows the enum's display name, and the time column shows only the
            // time of day in the long time format.
            new GridViewBinder(_gridView)
                .AddColumn(c => c.NewColumn<ScheduledEventItem, DayOfWeek>(Resources.ScheduledEventDetailView_DayColumn, 120, x => x.Day).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => c.NewColumn<ScheduledEventItem, DateTime>(Resources.ScheduledEventDetailView_TimeColumn, 120, x => x.Time).FormatWith(new DelegateFormatter<DateTime>(x => x.ToLongTimeString())));
            AddEditor(_grid).AutoSize = false;
            _add = AddButton(Resources.Add);
            _edit = AddButton(Resources.Caption_Edit);
            _remove = AddButton(Resources.ScheduledEventDetailView_Remove_Text);
            _gridView.SelectionChanged += (sender, e) =>
            {
                // Selection changes that arrive while no scheduled-event model is bound are
                // ignored.
                if (ViewModel is ScheduledEventDetailViewModel model)
                {
                    // Selected row handles become indexes into Items, and negative results are
                    // dropped. Selecting the first and third data rows gives [0, 2].
                    model.SelectedIndexes = _gridView.GetSelectedRows().Select(_gridView.GetDataSourceRowIndex).Where(x => x >= 0).ToList();
                    // The commands are re-checked after the indexes change, so their enabled state
                    // matches the new selection.
                    model.NotifyCommands();
                }
            };
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (sender, e) => _grid.DataSource = null;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (ScheduledEventDetailViewModel)ViewModel;
            ControlBindings.AddBinding(_type.LookUpEdit, x => x.EditValue, viewModel, x => x.Type, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_interval.TextEdit, x => x.EditValue, viewModel, x => x.Interval);
            // The interval can be edited only when Type is Periodical; for other types it stays
            // bound but disabled.
            ControlBindings.AddOneWayBinding(_interval, x => x.Enabled, viewModel, x => x.Type, x => x == ScheduledEventDetailViewModel.ScheduledEventType.Periodical);
            ControlBindings.BindResourceId(_userCalendar.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.UserCalendarId);
            ControlBindings.AddCommandBinding(_userCalendar.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeUserCalendarCommand);
            // Assigned directly rather than through ControlBindings, which is why the unbinding
            // handler clears it separately.
            _grid.DataSource = viewModel.Items;
            ControlBindings.AddCommandBinding(_add, viewModel.AddItemCommand);
            ControlBindings.AddCommandBinding(_edit, viewModel.EditItemCommand);
            ControlBindings.AddCommandBinding(_remove, viewModel.RemoveItemCommand);
            // Validation messages about Interval use this box's caption.
            viewModel.FieldNames[nameof(viewModel.Interval)] = _interval.Caption;
        }
    }
}

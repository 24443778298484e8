/*
 * Builds the dialog of an event schedule. EventScheduleView registers one Details page, and its
 * generator wraps an EventScheduleDetailView around a new EventScheduleDetailViewModel.
 * EventScheduleViewModel registers page info under the same PageViewType.Details key. The detail
 * view creates its controls once in its constructor. It ties them to a view model only when
 * ViewModelBinding fires, and unbinding removes the grid source and every binding, so the same
 * view can later be bound to another view model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.EventSchedule
{
    /// <summary>
    /// Dialog of an event schedule: its details page.
    /// </summary>
    public class EventScheduleView : CsObjectView
    {
        public EventScheduleView()
        {
            // The generator gets the page view model from ViewModelGenerator and puts it in a
            // ViewWrapper whose caption matches the page text.
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Resources.Caption_Details,
                ImageType = ImageType.DetailSection_32x32,
                ViewGenerator = vm => new ViewWrapper { View = new EventScheduleDetailView { ViewModel = vm }, Caption = Resources.Caption_Details },
                ViewModelGenerator = () => new EventScheduleDetailViewModel(),
            });
            ViewModel = new EventScheduleViewModel();
        }
    }

    public class EventScheduleViewModel : ResourceViewModel<CentralServer.EventSchedule>
    {
        public EventScheduleViewModel()
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
        }
    }

    /// <summary>
    /// Details page of an event schedule: the title, the user calendar and the ranges of the week.
    /// </summary>
    public class EventScheduleDetailView : EditorPageView
    {
        private readonly GarvanexTextBox _title;
        private readonly GarvanexIconEditBox _userCalendar;
        private readonly GarvanexGridControl _grid;

        public EventScheduleDetailView()
        {
            _title = AddTextBox(Resources.EventDetailView_Title_Caption);
            // The box is read-only, so the user calendar changes only through its button, which is
            // bound to ChangeUserCalendarCommand when the view model is bound.
            _userCalendar = AddEditor(new GarvanexIconEditBox { Name = "_userCalendar", Caption = Resources.ScheduledEventDetailView_UserCalendar_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _grid = new GarvanexGridControl { Name = "_grid", Height = 200 };
            var gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = gridView;
            // The grid is read-only, so the week's ranges are only shown on this page.
            gridView.DefaultUi().Readonly();
            // ToLongTimeString follows the current culture; for example, 13:05:00 shows as
            // "1:05:00 PM" under en-US.
            var time = new DelegateFormatter<DateTime>(x => x.ToLongTimeString());
            // The columns read from left to right as start day, start time, end day and end time.
            // Both day columns share one caption and both time columns share another.
            new GridViewBinder(gridView)
                .AddColumn(c => c.NewColumn<EventScheduleGridItemViewModel, DayOfWeek>(Resources.ScheduledEventDetailView_DayColumn, 100, x => x.DayFrom).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => c.NewColumn<EventScheduleGridItemViewModel, DateTime>(Resources.ScheduledEventDetailView_TimeColumn, 100, x => x.TimeFrom).FormatWith(time))
                .AddColumn(c => c.NewColumn<EventScheduleGridItemViewModel, DayOfWeek>(Resources.ScheduledEventDetailView_DayColumn, 100, x => x.DayTo).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => c.NewColumn<EventScheduleGridItemViewModel, DateTime>(Resources.ScheduledEventDetailView_TimeColumn, 100, x => x.TimeTo).FormatWith(time));
            // Autosizing is turned off on what AddEditor returns, so that the layout does not
            // resize the grid to fit its content.
            AddEditor(_grid).AutoSize = false;
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (sender, e) =>
            {
                // The grid source is removed first, so the grid stops showing the old view model's
                // Items once its bindings are gone.
                _grid.DataSource = null;
                ControlBindings.Clear();
            };
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // This cast throws InvalidCastException if the page is bound to any view model other
            // than EventScheduleDetailViewModel.
            var viewModel = (EventScheduleDetailViewModel)ViewModel;
            // With OnPropertyChanged, Title is updated on every keystroke rather than when the box
            // loses focus.
            ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, viewModel, x => x.Title, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.BindResourceId(_userCalendar.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.UserCalendarId);
            ControlBindings.AddCommandBinding(_userCalendar.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeUserCalendarCommand);
            // The grid reads the view model's Items collection directly; no binding goes through
            // ControlBindings here.
            _grid.DataSource = viewModel.ItemsViewModel.Items;
            // Maps the property name Title to the caption of its box.
            viewModel.FieldNames[nameof(viewModel.Title)] = _title.Caption;
        }
    }
}

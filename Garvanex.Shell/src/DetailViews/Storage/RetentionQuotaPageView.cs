/*
 * Lays out a check box that spans two columns above two labelled time pickers. BindViewModel ties
 * all three two-way to a RetentionQuotaPageViewModel and registers a property-error manager over
 * the same view model. Each picker's Enabled follows the view model's flag, so the pickers go grey
 * while the window is off. UnbindViewModel drops every binding at once, so each bind must be
 * paired with an unbind.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Shows a <see cref="RetentionQuotaPageViewModel"/>: whether old recordings are erased only
    /// inside a daily window, and the window's start and end time.
    /// </summary>
    public class RetentionQuotaPageView : GarvanexXtraView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexCheckEdit _isEraserTimeIntervalAvailable;
        private readonly DateTimePicker _fromTime;
        private readonly DateTimePicker _toTime;

        public RetentionQuotaPageView()
        {
            // AutoSize keeps the table only as tall as its three rows, and Dock Top leaves any
            // spare space of the view below it.
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(12) };
            // Column 0 fits the widest label, "From" or "To", and column 1 takes the remaining
            // width for the pickers.
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _isEraserTimeIntervalAvailable = new GarvanexCheckEdit { Name = "_isEraserTimeIntervalAvailable", AutoSize = true, Text = "Erase old recordings only between" };
            _fromTime = NewTimePicker("_fromTime");
            _toTime = NewTimePicker("_toTime");
            _table.Controls.Add(_isEraserTimeIntervalAvailable, 0, 0);
            // Spanning both columns lets the check box's long text run across the label column
            // instead of widening that column.
            _table.SetColumnSpan(_isEraserTimeIntervalAvailable, 2);
            _table.Controls.Add(new GarvanexLabel { Text = "From", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            _table.Controls.Add(_fromTime, 1, 1);
            _table.Controls.Add(new GarvanexLabel { Text = "To", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            _table.Controls.Add(_toTime, 1, 2);
            Controls.Add(_table);
            Name = "RetentionQuotaPageView";
            Size = new Size(420, 160);
            ViewModelType = typeof(RetentionQuotaPageViewModel);
        }

        private static DateTimePicker NewTimePicker(string name)
        {
            // The Time format with ShowUpDown gives a spin control for the time of day and no
            // calendar drop-down, so only the time part of Value is edited.
            return new DateTimePicker { Name = name, Format = DateTimePickerFormat.Time, ShowUpDown = true, Width = 120, Anchor = AnchorStyles.Left };
        }

        protected override void BindViewModel()
        {
            // The cast throws if any other view model type is bound.
            var viewModel = (RetentionQuotaPageViewModel)ViewModel;
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            // OnPropertyChanged writes each change to the view model at once rather than when the
            // control loses focus, so the Enabled bindings below react on the same click.
            ControlBindings.AddBinding(_isEraserTimeIntervalAvailable, x => x.EditValue, viewModel, x => x.IsEraserTimeIntervalAvailable, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_fromTime, x => x.Value, viewModel, x => x.EraserTimeIntervalFromTime, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_toTime, x => x.Value, viewModel, x => x.EraserTimeIntervalToTime, DataSourceUpdateMode.OnPropertyChanged);
            // The window's times matter only while the window is switched on.
            ControlBindings.AddOneWayBinding(_fromTime, x => x.Enabled, viewModel, x => x.IsEraserTimeIntervalAvailable);
            ControlBindings.AddOneWayBinding(_toTime, x => x.Enabled, viewModel, x => x.IsEraserTimeIntervalAvailable);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }
    }
}

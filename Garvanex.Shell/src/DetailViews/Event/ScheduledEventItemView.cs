/*
 * Edits one scheduled time in a dialog built from plain WinForms controls: a drop-down list of
 * days and an up-down time picker above the shared footer. The day list is filled from the model's
 * Days on binding and writes back through the selection event. The time uses a two-way binding
 * that moves only the time of day. A stored 08:30 on 1 January 0001 shows as 08:30 today, and a
 * picked 14:05 is written back as 14:05 on 1 January 0001. The view exposes the footer buttons as
 * the dialog's accept and cancel buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Dialog for one time of a scheduled event: a day of the week and a time of day above an
    /// OK / Cancel footer.
    /// </summary>
    public class ScheduledEventItemView : GarvanexXtraView, IDialogView
    {
        private readonly ComboBox _day;
        private readonly DateTimePicker _time;
        private readonly DialogViewFooterControl _footer;

        public ScheduledEventItemView()
        {
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, Padding = new Padding(12), Name = "_fields" };
            // DropDownList allows only the listed days, and each entry shows its DisplayText.
            _day = new ComboBox { Name = "_day", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(ILookupEntry.DisplayText), Dock = DockStyle.Fill };
            _time = new DateTimePicker { Name = "_time", Format = DateTimePickerFormat.Time, ShowUpDown = true, Dock = DockStyle.Fill };
            fields.Controls.Add(_day);
            fields.Controls.Add(_time);
            _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };
            // OK closes through the view model, which writes the item first.
            _footer.OkButton.DialogResult = DialogResult.None;
            Controls.Add(fields);
            Controls.Add(_footer);
            Size = new Size(320, 160);

            // The handler writes a day only while an item model is bound.
            _day.SelectedIndexChanged += Day_SelectedIndexChanged;

            // Declares the view model type this dialog expects.
            ViewModelType = typeof(ScheduledEventItemViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (s, e) => ControlBindings.Clear();
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        /// <summary>
        /// Null when the bound model is not an IDialogViewModel.
        /// </summary>
        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (ScheduledEventItemViewModel)ViewModel;

            // The combo's data source is a list copied from Days.
            _day.DataSource = viewModel.Days.ToList();
            // Selects the entry whose value equals the model's Day; nothing is selected when no
            // entry matches.
            _day.SelectedItem = viewModel.Days.FirstOrDefault(x => Equals(x.Value, viewModel.Day));

            // Only the time of day counts; the picker shows it on today's date, since it takes no
            // date before 1753.
            ControlBindings.AddBinding(_time, x => x.Value, viewModel, x => x.Time,
                t => DateTime.Today.Add(t.TimeOfDay), v => new DateTime(v.TimeOfDay.Ticks), DataSourceUpdateMode.OnPropertyChanged);
            // Both footer buttons run the view model's commands.
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
        }

        private void Day_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the day only when the selection is a lookup entry, and that entry's Value
            // must be a DayOfWeek for the cast to succeed.
            if (ViewModel is ScheduledEventItemViewModel viewModel && _day.SelectedItem is ILookupEntry entry)
                viewModel.Day = (DayOfWeek)entry.Value;
        }
    }
}

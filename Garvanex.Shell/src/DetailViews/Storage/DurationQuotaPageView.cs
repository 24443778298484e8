/*
 * Builds a single-column page with a check box, a number box and a unit lookup for how long
 * recordings are kept. All three are two-way bound to the DurationQuotaPageViewModel and push each
 * change at once. The number and unit are enabled only while the check box is ticked.
 * UnbindViewModel clears every binding and the error manager registered in BindViewModel, so a
 * later bind starts empty.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Shows a <see cref="DurationQuotaPageViewModel"/>: whether recordings are kept for a limited
    /// time, and how long.
    /// </summary>
    public class DurationQuotaPageView : GarvanexXtraView
    {
        private readonly TableLayoutPanel _table;
        private readonly GarvanexCheckEdit _isEnabled;
        private readonly GarvanexTextBox _value;
        private readonly GarvanexLookupEditBox2 _interval;

        public DurationQuotaPageView()
        {
            _table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            _isEnabled = new GarvanexCheckEdit { Name = "_isEnabled", AutoSize = true, Text = Resources.DurationQuotaPageViewModel_DurationQuotaPageViewModel_Text };
            _value = new GarvanexTextBox { Name = "_value", Caption = Resources.DurationQuotaPageView_Value, EditMaximumSize = new Size(200, 0), Dock = DockStyle.Top, AutoSize = true };
            _interval = new GarvanexLookupEditBox2 { Name = "_interval", Caption = Resources.DurationQuotaPageView_Interval, EditMaximumSize = new Size(200, 0), Dock = DockStyle.Top, AutoSize = true };
            // The interval lookup gets the same default look and entry formatting as the other
            // lookup boxes.
            _interval.LookUpEdit.Properties.DefaultUi();
            _interval.LookUpEdit.Properties.FormatForLookupEntry();
            _table.Controls.Add(_isEnabled);
            _table.Controls.Add(_value);
            _table.Controls.Add(_interval);
            Controls.Add(_table);
            Name = "DurationQuotaPageView";
            Size = new Size(420, 200);
            ViewModelType = typeof(DurationQuotaPageViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (DurationQuotaPageViewModel)ViewModel;
            // The lookup's entries are set from Intervals, with the enum display-name formatter,
            // before EditValue is bound. That way the current Interval already has a matching
            // entry when the binding first sets it.
            _interval.LookUpEdit.Properties.DataSource = viewModel.Intervals.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
            // Validation errors of the view model, such as a non-positive value while enabled,
            // show on this page.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            ControlBindings.AddBinding(_isEnabled, x => x.EditValue, viewModel, x => x.IsEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_value.TextEdit, x => x.EditValue, viewModel, x => x.Value, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_interval.LookUpEdit, x => x.EditValue, viewModel, x => x.Interval, DataSourceUpdateMode.OnPropertyChanged);
            // While the quota is off, the number and unit stay visible but cannot be edited.
            ControlBindings.AddOneWayBinding(_value, x => x.Enabled, viewModel, x => x.IsEnabled);
            ControlBindings.AddOneWayBinding(_interval, x => x.Enabled, viewModel, x => x.IsEnabled);
            // The Value field is registered under the caption shown on screen.
            viewModel.FieldNames[nameof(DurationQuotaPageViewModel.Value)] = _value.Caption;
        }

        protected override void UnbindViewModel()
        {
            // Clearing all bindings also drops the error manager, so nothing keeps writing to the
            // old view model.
            ControlBindings.Clear();
        }
    }
}

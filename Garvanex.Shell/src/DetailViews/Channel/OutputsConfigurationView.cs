/*
 * Shows the channel's digital outputs in a grid above a small editor table for the output focused
 * in the grid. Focus changes set the model's SelectedItem. The editors are bound to the model's
 * Mode, PulseTime and IdleState and are enabled only while IsItemSelected is true; the pulse time
 * is also gated by IsPulseTimeEditable. Binding a model ties the header to its Title and shows its
 * Items in the grid; unbinding clears the grid's data source.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using DevExpress.XtraGrid.Views.Base;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Outputs page: a table of the channel's digital outputs in which each output is switched on
    /// or off, and below it the mode, pulse time and idle state of the selected output. The header
    /// shows the view model's title.
    /// </summary>
    public class OutputsConfigurationView : DetailPageView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GarvanexLookupEditBox2 _mode;
        private readonly GarvanexTextBox _pulseTime;
        private readonly GarvanexLookupEditBox2 _idleState;
        private readonly GarvanexTableLayoutPanel _editors;

        public OutputsConfigurationView()
        {
            Name = "OutputsConfigurationView";
            ViewModelType = typeof(OutputsConfigurationViewModel);

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Top, Height = 250 };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            _grid.ViewCollection.Add(_gridView);
            _gridView.DefaultUi().SingleSelect();

            // Only the enabled column can be edited; the other settings are edited below.
            new GridViewBinder(_gridView)
                .AddColumn(c => c.NewColumn<OutputsTableItem, string>(Resources.OutputsConfigurationView_Title_Column, 250, x => x.Title)
                    .Do(x => x.GridColumn.OptionsColumn.AllowEdit = false))
                .AddColumn(c => c.NewColumn<OutputsTableItem, bool>(Resources.OutputsConfigurationView_Enabled_Column, 80, x => x.IsEnabled));
            // Editing is switched on for the whole view so the enabled check box accepts input;
            // the title column stays locked by its AllowEdit=false.
            _gridView.OptionsBehavior.Editable = true;
            // Focus moves in the grid are passed to the model as its SelectedItem.
            _gridView.FocusedRowChanged += OnFocusedRowChanged;

            _mode = new GarvanexLookupEditBox2 { Name = "_mode", Caption = Resources.OutputsConfigurationView_Mode };
            // Each lookup lists every value of its enum with the display-name formatter's text;
            // ConfigureLookup applies the shared look and attaches the list.
            ConfigureLookup(_mode, new BindingList<ILookupEntry>(EnumHelpers.GetEnumValues<DeviceDigitalOutput.Modes>()
                .Select(x => (ILookupEntry)new LookupEntry<DeviceDigitalOutput.Modes>(x, x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
                .ToList()));
            _pulseTime = new GarvanexTextBox { Name = "_pulseTime", Caption = Resources.OutputsConfigurationView_PulseTime };
            _idleState = new GarvanexLookupEditBox2 { Name = "_idleState", Caption = Resources.OutputsConfigurationView_IdleState };
            ConfigureLookup(_idleState, new BindingList<ILookupEntry>(EnumHelpers.GetEnumValues<DeviceDigitalOutput.IdleStates>()
                .Select(x => (ILookupEntry)new LookupEntry<DeviceDigitalOutput.IdleStates>(x, x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
                .ToList()));

            _editors = new GarvanexTableLayoutPanel { Name = "_editors", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            foreach (Control control in new Control[] { _mode, _pulseTime, _idleState })
            {
                control.Dock = DockStyle.Top;
                _editors.Controls.Add(control);
            }

            // Docked to the top in reverse order: the grid above the editors.
            Panel.Controls.Add(_editors);
            Panel.Controls.Add(_grid);

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        /// <summary>
        /// Applies the default look and the lookup-entry formatting before attaching the list; both
        /// lookups go through the same steps.
        /// </summary>
        private static void ConfigureLookup(GarvanexLookupEditBox2 lookup, BindingList<ILookupEntry> dataSource)
        {
            lookup.LookUpEdit.Properties.DefaultUi();
            lookup.LookUpEdit.Properties.FormatForLookupEntry();
            lookup.LookUpEdit.Properties.DataSource = dataSource;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (OutputsConfigurationViewModel)ViewModel;

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
            ControlBindings.AddOneWayBinding(Header, x => x.Text, model, x => x.Title);
            // The data source is set directly rather than through ControlBindings, and
            // OnViewModelUnbinding clears it.
            _grid.DataSource = model.Items;

            // Both lookups push each new pick into the model at once; the pulse time text uses
            // AddBinding's default update mode.
            ControlBindings.AddBinding(_mode.LookUpEdit, x => x.EditValue, model, x => x.Mode, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_pulseTime.TextEdit, x => x.EditValue, model, x => x.PulseTime);
            ControlBindings.AddBinding(_idleState.LookUpEdit, x => x.EditValue, model, x => x.IdleState, DataSourceUpdateMode.OnPropertyChanged);
            // The whole editor table is disabled whenever the model reports IsItemSelected as
            // false.
            ControlBindings.AddOneWayBinding(_editors, x => x.Enabled, model, x => x.IsItemSelected);
            ControlBindings.AddOneWayBinding(_pulseTime, x => x.Enabled, model, x => x.IsPulseTimeEditable);

            model.FieldNames[nameof(OutputsConfigurationViewModel.PulseTime)] = _pulseTime.Caption;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Releases the old rows.
            _grid.DataSource = null;
        }

        /// <summary>
        /// Runs on every focus change, including before a model is bound; the type check skips it
        /// then. A focused row that is not an OutputsTableItem, including no row at all, sets
        /// SelectedItem to null.
        /// </summary>
        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (ViewModel is OutputsConfigurationViewModel model)
                model.SelectedItem = _gridView.GetFocusedRow() as OutputsTableItem;
        }
    }
}

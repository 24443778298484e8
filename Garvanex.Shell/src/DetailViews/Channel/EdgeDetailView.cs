/*
 * Builds the edge recording page as one column of a port override switch, a port choice, a port
 * number and four playback switches. When ViewModelBinding fires, each of these is bound to an
 * EdgeDetailViewModel. Values cross the bindings through converters that turn unexpected editor
 * values into null or a default instead of failing. One action binding then recomputes, on every
 * model change, which rows are visible and which port editors are enabled. Visibility comes from
 * the device's EdgeConfigurationOptions; enabled state comes from the override switch and the port
 * choice.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Edge recording page of a channel: the port the recordings are fetched through and the
    /// playback switches. A switch the device does not support is hidden once its options arrive.
    /// </summary>
    public class EdgeDetailView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexCheckBox _overridePort;
        private readonly GarvanexLookupEditBox2 _portOption;
        private readonly GarvanexTextBox _port;
        private readonly GarvanexCheckBox _rateControl;
        private readonly GarvanexCheckBox _trustTimestamp;
        private readonly GarvanexCheckBox _adjustTime;
        private readonly GarvanexCheckBox _immediatePlay;

        public EdgeDetailView()
        {
            Name = "EdgeDetailView";

            _overridePort = new GarvanexCheckBox { Name = "_overridePort", Caption = Resources.EdgeDetailView_OverridePort };
            _portOption = new GarvanexLookupEditBox2 { Name = "_portOption", Caption = Resources.EdgeDetailView_PortOption, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _port = new GarvanexTextBox { Name = "_port", Caption = Resources.EdgeDetailView_Port, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _rateControl = new GarvanexCheckBox { Name = "_rateControl", Caption = Resources.EdgeDetailView_RateControl };
            _trustTimestamp = new GarvanexCheckBox { Name = "_trustTimestamp", Caption = Resources.EdgeDetailView_TrustTimestamp };
            _adjustTime = new GarvanexCheckBox { Name = "_adjustTime", Caption = Resources.EdgeDetailView_AdjustTime };
            _immediatePlay = new GarvanexCheckBox { Name = "_immediatePlay", Caption = Resources.EdgeDetailView_ImmediatePlay };

            _portOption.LookUpEdit.Properties.DefaultUi();
            _portOption.LookUpEdit.Properties.FormatForLookupEntry();
            // Only two choices are offered, each an EdgePortOption paired with localized text.
            _portOption.LookUpEdit.Properties.DataSource = new BindingList<ILookupEntry>
            {
                new LookupEntry<EdgeDetailViewModel.EdgePortOption>(EdgeDetailViewModel.EdgePortOption.Rtsp, Resources.EdgeDetailView_PortOption_Rtsp),
                new LookupEntry<EdgeDetailViewModel.EdgePortOption>(EdgeDetailViewModel.EdgePortOption.Custom, Resources.EdgeDetailView_PortOption_Custom),
            };

            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            // Every row is docked to the top and auto-sized, and the order of this array is the
            // order on screen.
            foreach (Control control in new Control[] { _overridePort, _portOption, _port, _rateControl, _trustTimestamp, _adjustTime, _immediatePlay })
            {
                control.Dock = DockStyle.Top;
                control.AutoSize = true;
                _table.Controls.Add(control);
            }
            // This is a DetailView, not a page view, so the table goes straight into its own
            // Controls.
            Controls.Add(_table);

            // Bindings need the view model, so they are made when it is attached.
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not an EdgeDetailViewModel.
            var viewModel = (EdgeDetailViewModel)ViewModel;

            // The model receives a bool?: an EditValue that is not a bool, null included, becomes
            // null rather than throwing.
            ControlBindings.AddBinding(_overridePort.CheckEdit, x => x.EditValue, viewModel, x => x.OverridePort,
                x => (object)x, x => x as bool?, DataSourceUpdateMode.OnPropertyChanged);
            // Any EditValue that is not an EdgePortOption, such as null while nothing is chosen,
            // is written back as Rtsp.
            ControlBindings.AddBinding(_portOption.LookUpEdit, x => x.EditValue, viewModel, x => x.PortOption,
                x => (object)x, x => x is EdgeDetailViewModel.EdgePortOption option ? option : EdgeDetailViewModel.EdgePortOption.Rtsp,
                DataSourceUpdateMode.OnPropertyChanged);
            // The text is parsed as an integer. "8554" gives 8554, while "", "80a" or a number
            // beyond int's range gives null in the model; a null EditValue becomes "" and so also
            // gives null.
            ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, viewModel, x => x.Port,
                x => (object)x, x => int.TryParse(Convert.ToString(x), out var port) ? port : (int?)null,
                DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_rateControl.CheckEdit, x => x.EditValue, viewModel, x => x.RateControl,
                x => (object)x, x => x as bool?, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_trustTimestamp.CheckEdit, x => x.EditValue, viewModel, x => x.TrustTimestamp,
                x => (object)x, x => x as bool?, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_adjustTime.CheckEdit, x => x.EditValue, viewModel, x => x.AdjustTime,
                x => (object)x, x => x as bool?, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_immediatePlay.CheckEdit, x => x.EditValue, viewModel, x => x.ImmediatePlay,
                x => (object)x, x => x as bool?, DataSourceUpdateMode.OnPropertyChanged);

            // Runs on every change of the model: the options arrive after the page is shown, and
            // the port editors follow the override switch and the port choice.
            ControlBindings.AddActionBinding(this, viewModel, (view, model) =>
            {
                // Null options means they have not arrived yet; every row stays visible until
                // then.
                var options = model.EdgeConfigurationOptions;
                // The three port rows share HasPort, so a device without port support hides all of
                // them together.
                view._overridePort.Visible = options == null || options.HasPort;
                view._portOption.Visible = options == null || options.HasPort;
                view._port.Visible = options == null || options.HasPort;
                view._rateControl.Visible = options == null || options.HasRateControl;
                view._trustTimestamp.Visible = options == null || options.HasTrustTimestamp;
                view._adjustTime.Visible = options == null || options.HasAdjustTime;
                view._immediatePlay.Visible = options == null || options.HasImmediatePlay;
                // OverridePort is a bool?, so null counts as off. For example, OverridePort true
                // with PortOption Rtsp enables the choice but keeps the port number disabled; only
                // Custom unlocks it.
                view._portOption.Enabled = model.OverridePort == true;
                view._port.Enabled = model.OverridePort == true && model.PortOption == EdgeDetailViewModel.EdgePortOption.Custom;
            });

            // The error manager is attached to the same model the bindings above use.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            // Keys the Port caption by the property's name in the model's FieldNames, the same
            // pairing the channel page makes for its number.
            viewModel.FieldNames[nameof(viewModel.Port)] = _port.Caption;
        }
    }
}

/*
 * Edit page for a server's syslog settings: a check box for sending, plus host and port text
 * boxes, stacked in a one-column table. BindViewModel binds each control two-way to the
 * SyslogServerViewModel and registers an error manager so its validation results show on the
 * controls. It also ties whether host and port can be edited to the check box's value.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="SyslogServerViewModel"/>: the on/off switch, then host and port, which are
	/// editable only while sending is on.
	/// </summary>
	public class SyslogServerView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _isEnabled;
		private readonly GarvanexTextBox _host;
		private readonly GarvanexTextBox _port;

		public SyslogServerView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.SyslogServerView_IsEnabled_Caption, AutoSize = true };
			_host = new GarvanexTextBox { Name = "_host", Caption = Resources.SyslogServerView_Host_Caption, AutoSize = true, EditMaximumSize = new Size(320, 0) };
			_port = new GarvanexTextBox { Name = "_port", Caption = Resources.SyslogServerView_Port_Caption, AutoSize = true, EditMaximumSize = new Size(120, 0) };
			_table.Controls.Add(_isEnabled, 0, 0);
			_table.Controls.Add(_host, 0, 1);
			_table.Controls.Add(_port, 0, 2);
			Controls.Add(_table);
			Name = "SyslogServerView";
			Size = new Size(520, 200);
			ViewModelType = typeof(SyslogServerViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (SyslogServerViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			// Writes back on every change rather than when the box loses focus, so host and port
			// enable or disable as soon as the box is ticked.
			ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, model, x => x.IsEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_host.TextEdit, x => x.EditValue, model, x => x.Host);
			ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, model, x => x.Port);
			// One-way only: the model drives Enabled, and the controls never write it back.
			ControlBindings.AddOneWayBinding(_host, x => x.Enabled, model, x => x.IsEnabled);
			ControlBindings.AddOneWayBinding(_port, x => x.Enabled, model, x => x.IsEnabled);
			// FieldNames is keyed by the property name the validation rules use and holds the
			// caption the user sees for that field.
			model.FieldNames[nameof(SyslogServerViewModel.Host)] = _host.Caption;
			model.FieldNames[nameof(SyslogServerViewModel.Port)] = _port.Caption;
		}
	}
}

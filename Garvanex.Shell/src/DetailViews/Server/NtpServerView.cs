/*
 * Shows an on/off check box for time synchronisation and a text box for the NTP server address,
 * bound to NtpServerViewModel. The check box value is bound both ways and also drives the address
 * box's Enabled state one way, so turning synchronisation off greys out the address. An error
 * manager is registered against the view model, and the address caption is placed in FieldNames
 * under its property name.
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
	/// Shows an <see cref="NtpServerViewModel"/>: the on/off switch and the address, which is
	/// editable only while synchronisation is on.
	/// </summary>
	public class NtpServerView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _isEnabled;
		private readonly GarvanexTextBox _address;

		public NtpServerView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.NtpServerView_IsEnabled_Caption, AutoSize = true };
			_address = new GarvanexTextBox { Name = "_address", Caption = Resources.NtpServerView_Address_Caption, AutoSize = true, EditMaximumSize = new Size(320, 0) };
			_table.Controls.Add(_isEnabled, 0, 0);
			_table.Controls.Add(_address, 0, 1);
			Controls.Add(_table);
			Name = "NtpServerView";
			Size = new Size(520, 160);
			ViewModelType = typeof(NtpServerViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (NtpServerViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			// Immediate update, so the address box enables or disables as soon as the box is
			// ticked.
			ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, model, x => x.IsEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			// The address binding uses the default update mode, unlike the check box.
			ControlBindings.AddBinding(_address.TextEdit, x => x.EditValue, model, x => x.Address);
			ControlBindings.AddOneWayBinding(_address, x => x.Enabled, model, x => x.IsEnabled);
			// FieldNames maps the property name to the caption shown beside the address box.
			model.FieldNames[nameof(NtpServerViewModel.Address)] = _address.Caption;
		}
	}
}

/*
 * Edit page for a server's watchdog: a check box that turns it on and a timeout box with a caption
 * and a description, stacked in a one-column table. BindViewModel binds both controls two-way to
 * WatchdogViewModel and registers an error manager so validation results show on the controls. The
 * timeout box can be edited only while the watchdog is on.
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
	/// Shows a <see cref="WatchdogViewModel"/>: the on/off switch and the timeout, which is editable
	/// only while the watchdog is on.
	/// </summary>
	public class WatchdogView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _isEnabled;
		private readonly GarvanexTextBox _timeout;

		public WatchdogView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.WatchdogView_IsEnabled_Caption, AutoSize = true };
			_timeout = new GarvanexTextBox { Name = "_timeout", Caption = Resources.WatchdogView_Timeout_Caption, Description = Resources.WatchdogView_Timeout_Description, AutoSize = true, EditMaximumSize = new Size(120, 0) };
			_table.Controls.Add(_isEnabled, 0, 0);
			_table.Controls.Add(_timeout, 0, 1);
			Controls.Add(_table);
			Name = "WatchdogView";
			Size = new Size(520, 160);
			ViewModelType = typeof(WatchdogViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (WatchdogViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			// Writes the switch to the model on every change, so the timeout box follows the tick
			// at once rather than when focus leaves.
			ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, model, x => x.IsEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_timeout.TextEdit, x => x.EditValue, model, x => x.Timeout);
			ControlBindings.AddOneWayBinding(_timeout, x => x.Enabled, model, x => x.IsEnabled);
			// Maps the timeout's property name to the caption shown on screen.
			model.FieldNames[nameof(WatchdogViewModel.Timeout)] = _timeout.Caption;
		}
	}
}

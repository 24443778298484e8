/*
 * Shows one check box, with caption and description, that turns push notifications on or off
 * through PushNotificationsViewModel.IsEnabled.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="PushNotificationsViewModel"/>: the on/off switch.
	/// </summary>
	public class PushNotificationsView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _isEnabled;

		public PushNotificationsView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			// The box carries a description text as well as the caption, both taken from
			// resources.
			_isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.PushNotificationsView_IsEnabled_Caption, Description = Resources.PushNotificationsView_IsEnabled_Description, AutoSize = true };
			_table.Controls.Add(_isEnabled, 0, 0);
			Controls.Add(_table);
			Name = "PushNotificationsView";
			Size = new Size(520, 120);
			ViewModelType = typeof(PushNotificationsViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (PushNotificationsViewModel)ViewModel;
			// The binding is two-way: each tick is written to IsEnabled at once, and a value
			// loaded into the view model shows in the box.
			ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, model, x => x.IsEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
		}
	}
}

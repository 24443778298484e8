/*
 * Edit page for a server's video sharing service: a check box for the service, a port box and a
 * read-only box with the sharing id, stacked in a one-column table. BindViewModel binds the check
 * box and the port two-way to VideoSharingServiceConfigurationViewModel and lets the check box
 * decide whether the port can be edited. The id is shown one way only and is formatted for
 * display.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="VideoSharingServiceConfigurationViewModel"/>: the on/off switch, the port
	/// (editable only while the service is on) and the read-only sharing id.
	/// </summary>
	public class VideoSharingServiceConfigurationView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _isEnabled;
		private readonly GarvanexTextBox _port;
		private readonly GarvanexTextBox _sharingGuid;

		public VideoSharingServiceConfigurationView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_isEnabled = new GarvanexCheckBox { Name = "_isEnabled", Caption = Resources.VideoSharingServiceConfigurationView_IsEnabled_Caption, AutoSize = true };
			_port = new GarvanexTextBox { Name = "_port", Caption = Resources.VideoSharingServiceConfigurationView_Port_Caption, AutoSize = true, EditMaximumSize = new Size(120, 0) };
			_sharingGuid = new GarvanexTextBox { Name = "_sharingGuid", Caption = Resources.VideoSharingServiceConfigurationView_SharingGuid_Caption, AutoSize = true, EditMaximumSize = new Size(320, 0) };
			// The id is shown but never edited; its only binding below is one-way.
			_sharingGuid.TextEdit.Properties.ReadOnly = true;
			_table.Controls.Add(_isEnabled, 0, 0);
			_table.Controls.Add(_port, 0, 1);
			_table.Controls.Add(_sharingGuid, 0, 2);
			Controls.Add(_table);
			Name = "VideoSharingServiceConfigurationView";
			Size = new Size(520, 200);
			ViewModelType = typeof(VideoSharingServiceConfigurationViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (VideoSharingServiceConfigurationViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			// Updates the model on every tick, so the port box enables or disables at once.
			ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, model, x => x.IsEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, model, x => x.Port);
			ControlBindings.AddOneWayBinding(_port, x => x.Enabled, model, x => x.IsEnabled);
			// An empty id (a server not yet given one) shows as an empty box.
			ControlBindings.AddOneWayBinding(_sharingGuid.TextEdit, x => x.EditValue, model, x => x.SharingGuid,
				x => x == Guid.Empty ? (object)string.Empty : x.ToString("D").ToUpperInvariant());
			// Only the port gets a field name, because the id has no two-way binding.
			model.FieldNames[nameof(VideoSharingServiceConfigurationViewModel.Port)] = _port.Caption;
		}
	}
}

/*
 * Stacks two controls in a padded one-column table: the offset-in-days text box in row 0 and the
 * alert-recording check box in row 1. Both are bound to ReplicationConfigurationViewModel when the
 * base view calls BindViewModel. The check box pushes each toggle into the model at once; the
 * offset uses AddBinding's default update mode.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
	/// <summary>
	/// Shows a <see cref="ReplicationConfigurationViewModel"/>: the offset in days and the
	/// alert-recordings-only switch.
	/// </summary>
	public class ReplicationConfigurationView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexTextBox _replicationOffsetDays;
		private readonly GarvanexCheckBox _alertRecording;

		public ReplicationConfigurationView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			// The offset box uses the same caption and description resources as the file-based
			// replication view.
			_replicationOffsetDays = new GarvanexTextBox { Name = "_replicationOffsetDays", Caption = Resources.ReplicationConfigurationView_ReplicationOffsetDays_Caption, Description = Resources.ReplicationConfigurationView_ReplicationOffsetDays_Description, AutoSize = true, EditMaximumSize = new Size(120, 0) };
			_alertRecording = new GarvanexCheckBox { Name = "_alertRecording", Caption = Resources.ReplicationConfigurationView_AlertRecording_Caption, AutoSize = true };
			_table.Controls.Add(_replicationOffsetDays, 0, 0);
			_table.Controls.Add(_alertRecording, 0, 1);
			Controls.Add(_table);
			Name = "ReplicationConfigurationView";
			Size = new Size(520, 160);
			ViewModelType = typeof(ReplicationConfigurationViewModel);
		}

		protected override void BindViewModel()
		{
			// Any other view model type throws InvalidCastException here.
			var model = (ReplicationConfigurationViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			ControlBindings.AddBinding(_replicationOffsetDays.TextEdit, x => x.EditValue, model, x => x.ReplicationOffsetDays);
			ControlBindings.AddBinding(_alertRecording.CheckEdit, x => x.EditValue, model, x => x.AlertRecording,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			// Only the offset gets a FieldNames entry, recorded under the property name with the
			// text box's caption.
			model.FieldNames[nameof(ReplicationConfigurationViewModel.ReplicationOffsetDays)] = _replicationOffsetDays.Caption;
		}
	}
}

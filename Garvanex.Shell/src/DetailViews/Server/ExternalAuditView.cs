/*
 * Builds a read-only summary of the external audit database: two labelled rows for the database
 * kind and the connection text, and a row with Configure and Disable buttons. Values flow one way
 * from ExternalAuditViewModel into the labels, and the buttons run its commands, so the labels
 * change only when the view model announces new values. BindViewModel sets these links up and
 * UnbindViewModel clears them.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="ExternalAuditViewModel"/>: the kind of the audit database, its connection
	/// (password masked), and buttons to configure or switch it off.
	/// </summary>
	public class ExternalAuditView : GarvanexXtraView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexLabel _databaseType;
		private readonly GarvanexLabel _connection;
		private readonly GarvanexSimpleButton _configure;
		private readonly GarvanexSimpleButton _disable;

		public ExternalAuditView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_databaseType = new GarvanexLabel { Name = "_databaseType", AutoSize = true, Anchor = AnchorStyles.Left };
			_connection = new GarvanexLabel { Name = "_connection", AutoSize = true, Anchor = AnchorStyles.Left };
			_configure = new GarvanexSimpleButton { Name = "_configure", Text = "Configure..." };
			_disable = new GarvanexSimpleButton { Name = "_disable", Text = "Disable" };
			// The default left-to-right flow puts Configure first and then Disable.
			var buttons = new FlowLayoutPanel { Name = "_buttons", AutoSize = true, Dock = DockStyle.Fill };
			buttons.Controls.Add(_configure);
			buttons.Controls.Add(_disable);
			_table.Controls.Add(new GarvanexLabel { Text = "Database", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			_table.Controls.Add(_databaseType, 1, 0);
			_table.Controls.Add(new GarvanexLabel { Text = "Connection", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			_table.Controls.Add(_connection, 1, 1);
			_table.Controls.Add(buttons, 1, 2);
			Controls.Add(_table);
			Name = "ExternalAuditView";
			Size = new Size(520, 160);
			ViewModelType = typeof(ExternalAuditViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (ExternalAuditViewModel)ViewModel;
			// DatabaseType is shown by its enum display name.
			ControlBindings.AddOneWayBinding(_databaseType, x => x.Text, viewModel, x => x.DatabaseType,
				x => Globals.Formatters.EnumDisplayNameFormatter.Format(null, x, null));
			// A null connection text becomes an empty string, so the label is blank when no
			// connection is set.
			ControlBindings.AddOneWayBinding(_connection, x => x.Text, viewModel, x => x.DisplayConnectionInfo,
				x => x ?? string.Empty);
			ControlBindings.AddCommandBinding(_configure, viewModel.ConfigureCommand);
			ControlBindings.AddCommandBinding(_disable, viewModel.DisableCommand);
		}

		protected override void UnbindViewModel()
		{
			// Clears both label bindings and both command bindings set in BindViewModel.
			ControlBindings.Clear();
		}
	}
}

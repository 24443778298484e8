/*
 * Builds a small form of two stacked check boxes, one for server logins and one for OAuth logins,
 * and ties each to a flag of AuthenticationPolicyViewModel. The constructor lays out the controls
 * once. BindViewModel connects them whenever a view model arrives, and UnbindViewModel drops those
 * links before it goes.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="AuthenticationPolicyViewModel"/>: one check box for each way users may
	/// log in.
	/// </summary>
	public class AuthenticationPolicyView : GarvanexXtraView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexCheckBox _serverAuthentication;
		private readonly GarvanexCheckBox _oAuthAuthentication;

		public AuthenticationPolicyView()
		{
			// A single full-width column docked to the top and auto-sized, so the table is only as
			// tall as its two rows.
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_serverAuthentication = new GarvanexCheckBox { AutoSize = true, Name = "_serverAuthentication", Caption = Resources.AuthorizationType_Server, Dock = DockStyle.Top };
			_oAuthAuthentication = new GarvanexCheckBox { AutoSize = true, Name = "_oAuthAuthentication", Caption = Resources.AuthorizationType_OAuth, Dock = DockStyle.Top };
			_table.Controls.Add(_serverAuthentication, 0, 0);
			_table.Controls.Add(_oAuthAuthentication, 0, 1);
			Controls.Add(_table);
			Name = "AuthenticationPolicyView";
			Size = new Size(520, 120);
			ViewModelType = typeof(AuthenticationPolicyViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (AuthenticationPolicyViewModel)ViewModel;
			// OnPropertyChanged writes each tick into the view model as soon as the box changes.
			ControlBindings.AddBinding(_serverAuthentication.CheckEdit, x => x.EditValue, viewModel, x => x.IsServerAuthenticationEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_oAuthAuthentication.CheckEdit, x => x.EditValue, viewModel, x => x.IsOAuthAuthenticationEnabled,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

			// Gives the view model the on-screen caption of the server flag, keyed by the
			// property's name.
			viewModel.FieldNames[nameof(AuthenticationPolicyViewModel.IsServerAuthenticationEnabled)] = _serverAuthentication.Caption;

			// The error manager takes the view model as its DataSource and is attached to this
			// view.
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
		}

		protected override void UnbindViewModel()
		{
			// Clear drops everything BindViewModel added to ControlBindings, so the next view
			// model starts from none.
			ControlBindings.Clear();
		}
	}
}

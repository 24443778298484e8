/*
 * Builds the security policy form: minimum password length, a complex-password check box, password
 * expiry in days, maximum failed logins and lockout length in minutes, stacked in one column.
 * BindViewModel ties each control two-way to the matching SecurityPolicyViewModel property. It
 * also makes the lockout length editable only while failed logins are counted, gives the view
 * model the caption of each validated field, and registers an error manager that takes the view
 * model as its source. UnbindViewModel removes all of it.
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
	/// Shows a <see cref="SecurityPolicyViewModel"/>: the password rules and the lockout after
	/// failed logins.
	/// </summary>
	public class SecurityPolicyView : GarvanexXtraView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexTextBox _minimumPasswordLength;
		private readonly GarvanexCheckBox _requireComplexPasswords;
		private readonly GarvanexTextBox _passwordExpirationDays;
		private readonly GarvanexTextBox _maxFailedLoginAttempts;
		private readonly GarvanexTextBox _lockoutDurationMinutes;

		public SecurityPolicyView()
		{
			// One auto-sized column docked to the top, with five rows, one per setting, in the
			// order added below.
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			// Each numeric box caps its edit part at 380 wide, so the fields line up.
			_minimumPasswordLength = new GarvanexTextBox { AutoSize = true, Name = "_minimumPasswordLength", Caption = Resources.SecurityPolicyView_MinimumPasswordLength, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_requireComplexPasswords = new GarvanexCheckBox { AutoSize = true, Name = "_requireComplexPasswords", Caption = Resources.SecurityPolicyView_RequireComplexPasswords, Dock = DockStyle.Top };
			_passwordExpirationDays = new GarvanexTextBox { AutoSize = true, Name = "_passwordExpirationDays", Caption = Resources.SecurityPolicyView_PasswordExpirationDays, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_maxFailedLoginAttempts = new GarvanexTextBox { AutoSize = true, Name = "_maxFailedLoginAttempts", Caption = Resources.SecurityPolicyView_MaxFailedLoginAttempts, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_lockoutDurationMinutes = new GarvanexTextBox { AutoSize = true, Name = "_lockoutDurationMinutes", Caption = Resources.SecurityPolicyView_LockoutDurationMinutes, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_table.Controls.Add(_minimumPasswordLength, 0, 0);
			_table.Controls.Add(_requireComplexPasswords, 0, 1);
			_table.Controls.Add(_passwordExpirationDays, 0, 2);
			_table.Controls.Add(_maxFailedLoginAttempts, 0, 3);
			_table.Controls.Add(_lockoutDurationMinutes, 0, 4);
			Controls.Add(_table);
			Name = "SecurityPolicyView";
			Size = new Size(520, 320);
			ViewModelType = typeof(SecurityPolicyViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (SecurityPolicyViewModel)ViewModel;
			// Every binding writes on each change of the edit value, so validation and the lockout
			// field's Enabled state follow the input at once.
			ControlBindings.AddBinding(_minimumPasswordLength.TextEdit, x => x.EditValue, viewModel, x => x.MinimumPasswordLength,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_requireComplexPasswords.CheckEdit, x => x.EditValue, viewModel, x => x.RequireComplexPasswords,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_passwordExpirationDays.TextEdit, x => x.EditValue, viewModel, x => x.PasswordExpirationDays,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_maxFailedLoginAttempts.TextEdit, x => x.EditValue, viewModel, x => x.MaxFailedLoginAttempts,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddBinding(_lockoutDurationMinutes.TextEdit, x => x.EditValue, viewModel, x => x.LockoutDurationMinutes,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			// The lockout duration is editable only while failed logins lock a user out.
			ControlBindings.AddOneWayBinding(_lockoutDurationMinutes, x => x.Enabled, viewModel, x => x.MaxFailedLoginAttempts, x => x != 0);

			// The four captions go to exactly the four properties that carry validation rules in
			// SecurityPolicyViewModel. The check box has no rule and gets no name.
			viewModel.FieldNames[nameof(SecurityPolicyViewModel.MinimumPasswordLength)] = _minimumPasswordLength.Caption;
			viewModel.FieldNames[nameof(SecurityPolicyViewModel.PasswordExpirationDays)] = _passwordExpirationDays.Caption;
			viewModel.FieldNames[nameof(SecurityPolicyViewModel.MaxFailedLoginAttempts)] = _maxFailedLoginAttempts.Caption;
			viewModel.FieldNames[nameof(SecurityPolicyViewModel.LockoutDurationMinutes)] = _lockoutDurationMinutes.Caption;

			// Registered after the names are in place, with the view model as the source of
			// errors.
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
		}

		protected override void UnbindViewModel()
		{
			// Clear drops everything BindViewModel added to ControlBindings.
			ControlBindings.Clear();
		}
	}
}

/*
 * Holds the password and lockout settings of a server as five tracked properties with range rules.
 * Load copies them from the server object, resets change tracking so the loaded values are not
 * edits, announces the properties and refreshes the page. Save copies them back as they stand. The
 * lockout rule reads MaxFailedLoginAttempts as well as the lockout length.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the security policy: the rules user passwords must follow and the lockout
	/// after failed logins. Load reads them from the server, Save writes them back.
	/// </summary>
	[View(typeof(SecurityPolicyView))]
	public class SecurityPolicyViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private int _minimumPasswordLength;
		private bool _requireComplexPasswords;
		private int _passwordExpirationDays;
		private int _maxFailedLoginAttempts;
		private int _lockoutDurationMinutes;

		public SecurityPolicyViewModel()
		{
			// The password length must lie within 0 and 128. A value of 200 fails, with a message
			// built from the same two bounds.
			AddValidationRule(() => MinimumPasswordLength, () => this, x => ValidationHelpers.IsInRange(x.MinimumPasswordLength, 0, 128),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 128), ValidationSeverity.Error);
			// The expiry must lie within 0 and 3650 days, about ten years.
			AddValidationRule(() => PasswordExpirationDays, () => this, x => ValidationHelpers.IsInRange(x.PasswordExpirationDays, 0, 3650),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 3650), ValidationSeverity.Error);
			// The failed-login limit must lie within 0 and 100. With a limit of 0 the lockout rule
			// below passes whatever the length; with 5, the length must lie within 1 and 1440
			// minutes, which is one day.
			AddValidationRule(() => MaxFailedLoginAttempts, () => this, x => ValidationHelpers.IsInRange(x.MaxFailedLoginAttempts, 0, 100),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 100), ValidationSeverity.Error);
			// The lockout duration only counts while failed logins lock a user out.
			AddValidationRule(() => LockoutDurationMinutes, () => this, x => x.MaxFailedLoginAttempts == 0 || ValidationHelpers.IsInRange(x.LockoutDurationMinutes, 1, 1440),
				x => string.Format(Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 1, 1440), ValidationSeverity.Error);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int MinimumPasswordLength
		{
			get => _minimumPasswordLength;
			set => SetField(ref _minimumPasswordLength, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool RequireComplexPasswords
		{
			get => _requireComplexPasswords;
			set => SetField(ref _requireComplexPasswords, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int PasswordExpirationDays
		{
			get => _passwordExpirationDays;
			set => SetField(ref _passwordExpirationDays, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int MaxFailedLoginAttempts
		{
			get => _maxFailedLoginAttempts;
			// This is the only setter here that uses SetField2. The lockout rule and the view's
			// Enabled binding on the lockout field both depend on this value.
			set => SetField2(ref _maxFailedLoginAttempts, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int LockoutDurationMinutes
		{
			get => _lockoutDurationMinutes;
			set => SetField(ref _lockoutDurationMinutes, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			MinimumPasswordLength = server.MinimumPasswordLength;
			RequireComplexPasswords = server.RequireComplexPasswords;
			PasswordExpirationDays = server.PasswordExpirationDays;
			MaxFailedLoginAttempts = server.MaxFailedLoginAttempts;
			LockoutDurationMinutes = server.LockoutDurationMinutes;
			// Runs after all five setters, so the loaded values are not tracked as user edits.
			ResetChanges();
			// The properties are declared with NotifyPropertyChanged(false), and this single call
			// announces them after loading.
			this.NotifyProperties(true);
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			// Values are written as they stand, and no rule is applied here.
			server.MinimumPasswordLength = MinimumPasswordLength;
			server.RequireComplexPasswords = RequireComplexPasswords;
			server.PasswordExpirationDays = PasswordExpirationDays;
			server.MaxFailedLoginAttempts = MaxFailedLoginAttempts;
			server.LockoutDurationMinutes = LockoutDurationMinutes;
		}
	}
}

using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the authentication policy: whether users may log in with the server's own
	/// user names and passwords, through an OAuth 2 provider, or both. Load reads the switches from
	/// the server, Save writes them back.
	/// </summary>
	[View(typeof(AuthenticationPolicyView))]
	public class AuthenticationPolicyViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private bool _isServerAuthenticationEnabled;
		private bool _isOAuthAuthenticationEnabled;

		public AuthenticationPolicyViewModel()
		{
			// With both switched off nobody could log in any more.
			AddValidationRule(() => IsServerAuthenticationEnabled, () => this, x => x.IsServerAuthenticationEnabled || x.IsOAuthAuthenticationEnabled,
				x => Resources.AuthenticationPolicyViewModel_NoAuthenticationEnabled_Error, ValidationSeverity.Error);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsServerAuthenticationEnabled
		{
			get => _isServerAuthenticationEnabled;
			set => SetField2(ref _isServerAuthenticationEnabled, value);
		}

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public bool IsOAuthAuthenticationEnabled
		{
			get => _isOAuthAuthenticationEnabled;
			set => SetField2(ref _isOAuthAuthenticationEnabled, value);
		}

		public void Load(ICSObject resource, ObjectResult response)
		{
			var server = (CentralServer.Server)resource;
			IsServerAuthenticationEnabled = server.IsServerAuthenticationEnabled;
			IsOAuthAuthenticationEnabled = server.IsOAuthAuthenticationEnabled;
			ResetChanges();
			this.NotifyProperties(true);
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var server = (CentralServer.Server)resource;
			server.IsServerAuthenticationEnabled = IsServerAuthenticationEnabled;
			server.IsOAuthAuthenticationEnabled = IsOAuthAuthenticationEnabled;
		}
	}
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the OAuth 2 identity providers users may log in through: each can be
	/// switched on or off, or removed. Load reads the providers from the session cache; Save adds
	/// an update for every provider switched and a deletion for every provider removed.
	/// </summary>
	[View(typeof(AuthProvidersView))]
	public class AuthProvidersViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private readonly List<OAuth2AuthProvider> _removed = new List<OAuth2AuthProvider>();

		public AuthProvidersViewModel()
		{
			Providers = new BaseGridViewModel<AuthProviderItem>(new BindingList<AuthProviderItem>());
			Providers.CurrentChanged += (sender, args) => Update();

			ToggleEnabledCommand = new HardCommand(ExecuteToggleEnabledCommand, () => Providers.Current != null);
			RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => Providers.Current != null);

			RegisterGetIsChangedDelegate(() => _removed.Count > 0 || Providers.Items.Any(x => x.IsEnabled != x.Provider.IsEnabled));
		}

		public BaseGridViewModel<AuthProviderItem> Providers { get; }

		/// <summary>
		/// Switches the current provider on when it is off and off when it is on.
		/// </summary>
		public ICommand ToggleEnabledCommand { get; }

		public ICommand RemoveCommand { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.OAuth2AuthProvider });
			_removed.Clear();
			Providers.Items.Clear();
			foreach (var provider in Globals.CurrentSession.DataReader.GetData<OAuth2AuthProvider>().Values.OrderBy(x => x.Title))
				Providers.Items.Add(new AuthProviderItem(provider));

			Providers.Current = Providers.Items.FirstOrDefault();
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			foreach (var item in Providers.Items.Where(x => x.IsEnabled != x.Provider.IsEnabled))
			{
				// The cached provider stays unchanged until the server confirms the update.
				var provider = item.Provider.CloneEx();
				provider.IsEnabled = item.IsEnabled;
				request.UpdateRequestObjects.Add(provider.ToUpdateRequestObject());
			}

			foreach (var provider in _removed)
				request.UpdateRequestObjects.Add(provider.ToDeleteRequestObject());
		}

		private void ExecuteToggleEnabledCommand()
		{
			var item = Providers.Current;
			if (item == null)
				return;

			item.IsEnabled = !item.IsEnabled;
			UpdateState();
			Update();
		}

		private void ExecuteRemoveCommand()
		{
			var item = Providers.Current;
			if (item == null)
				return;

			_removed.Add(item.Provider);
			Providers.Items.Remove(item);
			Providers.Current = Providers.Items.FirstOrDefault();
			UpdateState();
			Update();
		}
	}

	/// <summary>
	/// One row of the identity providers page: the cached provider and whether it is to be on.
	/// </summary>
	public class AuthProviderItem : ViewModel
	{
		private bool _isEnabled;

		public AuthProviderItem(OAuth2AuthProvider provider)
		{
			Provider = provider;
			_isEnabled = provider.IsEnabled;
		}

		public OAuth2AuthProvider Provider { get; }

		public string Title => Provider.Title;

		public OAuth2AuthProvider.ProviderTypes ProviderType => Provider.ProviderType;

		public bool IsEnabled
		{
			get => _isEnabled;
			set
			{
				if (SetField(ref _isEnabled, value))
					OnPropertyChanged(nameof(State));
			}
		}

		/// <summary>
		/// The state as the grid shows it.
		/// </summary>
		public string State => IsEnabled ? Resources.Bool_Enabled : Resources.Bool_Disabled;
	}
}

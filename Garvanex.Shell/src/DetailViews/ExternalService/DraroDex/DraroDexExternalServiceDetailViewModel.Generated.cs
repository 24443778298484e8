/*
 * Edits one external service of the DraroDex type. Load copies the service's title, group, enabled
 * flag and the connection section of its stored JSON configuration into bindable properties. Save
 * writes them back onto a service object, and both methods cast the object they get to
 * ExternalService. Save re-reads the configuration already on the target and replaces only its
 * connection section, so other content is kept. The password is never loaded into the editor, and
 * leaving it empty keeps the stored one.
 */
using System;
using System.Windows.Forms;
using System.Linq.Expressions;
using Garvanex;
using Garvanex.Data;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Validation;
using Garvanex.Maps;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
	public class DraroDexExternalServiceDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
	{
		#region Bindings

			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public string Title
			{
				get => _title;
				set => SetField2(ref _title, value);
			}


			#region SelectExternalServiceGroupCommand Command

		public ICommand SelectExternalServiceGroupCommand { get; }

		private bool CanExecuteSelectExternalServiceGroupCommand()
		{
			return true;
		}

		private void ExecuteSelectExternalServiceGroupCommand()
		{
			// Seeds the picker with the current group id; the helper may replace resource through
			// ref, and a false return leaves the group unchanged.
			IResource resource = new Resource { Id = ExternalServiceGroupId };
			if (!Views.Common.Utils.SelectExternalServiceGroup(ref resource))
			{
				return;
			}

			ExternalServiceGroupId = ((CentralServer.ICSObject)resource).Id;
			Update();
		}

		#endregion

			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public string Host
			{
				get => _host;
				set => SetField2(ref _host, value);
			}


			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public bool IsEnabled
			{
				get => _isEnabled;
				set => SetField2(ref _isEnabled, value);
			}


			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public int Port
			{
				get => _port;
				set => SetField2(ref _port, value);
			}


			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public string Username
			{
				get => _username;
				set => SetField2(ref _username, value);
			}


			[TrackChanges]
			[NotifyPropertyChanged(false)]
			public bool IsHttps
			{
				get => _isHttps;
				set => PropertyChangedNotifier.SetField(ref _isHttps, value);
			}


			[NotifyPropertyChanged(false)]
			[TrackChanges]
			public int ExternalServiceGroupId { get; private set; }

			[NotifyPropertyChanged(false)]
			public bool IsNew => _resource.IsNew();

			[TrackChanges(TrackChangesDetectionOptions.NotifyAccess)]
			public PasswordProperty Password { get; }

		#endregion

		#region Let-bindable properties

		private string _host;
		private bool _isEnabled;
		private int _port;
		private string _username;
		private string _title;
		private bool _isHttps;

		#endregion

		public DraroDexExternalServiceDetailViewModel()
		{
			RegisterSubModel(nameof(Password), Password = new PasswordProperty());
			SelectExternalServiceGroupCommand = new HardCommand(ExecuteSelectExternalServiceGroupCommand, CanExecuteSelectExternalServiceGroupCommand);

			// Each rule ties a property to a predicate on this view model and reports the message
			// when the predicate is false; a Title of only spaces fails IsNullOrWhiteSpace.
			AddValidationRule(() => Title, () => this, x => !String.IsNullOrWhiteSpace(x.Title),
				x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
			AddValidationRule(() => Host, () => this, x => ValidationHelpers.IsValidHostName(x.Host), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidHost_ErrorFormat), ValidationSeverity.Error);
			AddValidationRule(() => Port, () => this, x => ValidationHelpers.IsValidPort(x.Port), x => string.Format(Properties.Resources.GenericValidation_Field_NotValidPort_ErrorFormat), ValidationSeverity.Error);
		}

		#region GarvanexPageViewModel Implementation

		private CentralServer.ICSObject _resource;

		public void Load(CentralServer.ICSObject resource, ObjectResult response)
		{
			_resource = resource;

			var model = (CentralServer.ExternalService)_resource;
			// For any other service type Load stops here, before setting properties or calling
			// ResetChanges.
			if (model.ServiceType != CentralServer.ExternalService.DraroDexServiceType)
			{
				return;
			}

			// Assigned to the field directly, so Title's SetField2 setter is not run here.
			_title = model.Title;
			ExternalServiceGroupId = model.ParentId;
			IsEnabled = model.IsEnabled;

			// If the JSON can't be parsed, parameters is null and the defaults below apply: null
			// host and user name, port 80 and no HTTPS.
			JsonHelper.TryDeserialize<global::DraroDex.Serialization.ServiceConfiguration>(model.DecodeAsDraroDexServiceConfiguration().ConfigJson, out var parameters);
			var connection = parameters?.Connection;
			Host = connection?.Host;
			Port = connection?.Port ?? 80;
			Username = connection?.Username;
			// The stored secret is never put in the editor; while EditValue stays null, Save falls
			// back to the password already in the configuration.
			Password.EditValue = null;
			IsHttps = connection?.IsHttps ?? false;

			ResetChanges();
			UpdateState();
		}

		public void Save(CentralServer.ICSObject resource, UpdateRequest request)
		{
			var model = (CentralServer.ExternalService)resource;

			model.Title = _title;
			model.ParentId = ExternalServiceGroupId;
			model.ServerId = BuiltInResources.CenralServerId;
			model.IsEnabled = IsEnabled;

			// Re-reads the configuration already on model so that its stored password, and
			// anything outside Connection, carries into the rewrite.
			JsonHelper.TryDeserialize<global::DraroDex.Serialization.ServiceConfiguration>(model.DecodeAsDraroDexServiceConfiguration().ConfigJson, out var rawParameters);
			var newParameters = new global::DraroDex.Serialization.ServiceConfiguration
			{
				Connection = new global::DraroDex.Serialization.Connection
				{
					Host = Host,
					Port = Port,
					IsHttps = IsHttps,
					Username = Username,
					Password = Password.EditValue ?? rawParameters?.Connection?.Password
				}
			};

			// When no readable configuration exists, this starts from an empty one; only
			// Connection is swapped, so a stored configuration with other settings keeps them and
			// gets the new host, port, HTTPS flag and user.
			rawParameters ??= new global::DraroDex.Serialization.ServiceConfiguration();
			rawParameters.Connection = newParameters.Connection;
			ParameterHelper.Encode(new DraroDexServiceConfiguration
			{
				ConfigJson = JsonHelper.Serialize(rawParameters)
			}, model);
		}

		#endregion
	}
}

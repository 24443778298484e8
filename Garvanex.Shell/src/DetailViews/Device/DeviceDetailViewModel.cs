/*
 * Backs the device detail page: it copies a central-server device into editable fields, checks
 * them with validation rules and writes them back to the device on save. Load sets backing fields
 * directly, so no Update or page reload runs, and then makes that state the change baseline. After
 * that, the commands drive edits. Picking a model reloads the parent's pages, and for new devices
 * it also sets the network page's port and checks licenses. Save needs a model, which the
 * validation rules require.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Device
{
	public class DeviceDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
	{
		private Garvanex.Data.DeviceModelWrapper _deviceModel;
		private string _hardwareId;
		private string _modelLicenseMessageFormat;
		private int _parentId;
		private CentralServer.Device _resource;
		private string _title;

		public DeviceDetailViewModel()
		{
			// The third rule passes only while _modelLicenseMessageFormat is null; a non-null
			// value is both the failure condition and the error text.
			AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title), x => string.Format(Resources.GenericValidation_FieldIsEmpty_ErrorFormat), ValidationSeverity.Error);
			AddValidationRule(() => DeviceModelName, () => this, x => x.DeviceModel != null, x => string.Format(Resources.GenericValidation_FieldCannotBeEmpty_ErrorFormat), ValidationSeverity.Error);
			AddValidationRule(() => DeviceModelName, () => this, x => _modelLicenseMessageFormat == null, x => string.Format(_modelLicenseMessageFormat), ValidationSeverity.Error);
			SelectServerCommand = new HardCommand(ExecuteSelectServerCommand, CanExecuteSelectServerCommand);
			SelectDeviceModelCommand = new HardCommand(ExecuteSelectDeviceModelCommand, CanExecuteSelectDeviceModelCommand);
			GenerateExternalSourceCodeCommand = new HardCommand(ExecuteGenerateExternalSourceCodeCommand, CanExecuteGenerateExternalSourceCodeCommand);
			// The model the picker sets, and what is shown of it, have no notice of their own; the
			// refresh the model's setter runs shows them.
			RegisterProperty((DeviceDetailViewModel x) => x.DeviceModel);
			RegisterProperty((DeviceDetailViewModel x) => x.DeviceModelName);
			RegisterProperty((DeviceDetailViewModel x) => x.DeviceModelImage);
		}

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public DeviceModelWrapper DeviceModel
		{
			get => _deviceModel;
			private set
			{
				// SetField reports whether the value changed, so assigning the same model skips
				// Update and ReloadPages.
				if (PropertyChangedNotifier.SetField(ref _deviceModel, value))
				{
					Update();
					ParentViewModel.ReloadPages();
				}
			}
		}

		[NotifyPropertyChanged(false)]
		public Image DeviceModelImage
		{
			get
			{
				// Every model gets the same small icon; only having no model gives no image.
				if (DeviceModel == null)
					return null;
				else
					return ImageHelper.GetImage16(ImageType.DeviceClientModelSmallIcon_16x16);
			}
		}

		[NotifyPropertyChanged(false)]
		public string DeviceModelName => (DeviceModel == null) ? string.Empty : DeviceModel.GetDisplayTitle();

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public string ExternalSourceCode { get; private set; }

		public ICommand GenerateExternalSourceCodeCommand { get; private set; }

		[TrackChanges]
		public string HardwareId
		{
			get => _hardwareId;
			[UsedImplicitly]
			set => SetProperty2(ref _hardwareId, value, nameof(HardwareId));
		}

		[NotifyPropertyChanged(false)]
		public bool IsNew { get; private set; }

		public bool IsTitleEditable { get; private set; }

		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public int ParentId
		{
			get => _parentId;
			set
			{
				// Update runs only when the parent actually changes.
				if (PropertyChangedNotifier.SetField(ref _parentId, value))
					Update();
			}
		}

		public ICommand SelectDeviceModelCommand { get; private set; }

		public ICommand SelectServerCommand { get; private set; }

		public void Load(CentralServer.ICSObject resource, CentralServer.ObjectResult response)
		{
			_resource = (CentralServer.Device)resource;
			_hardwareId = _resource.HardwareId;
			ExternalSourceCode = _resource.HardwareId;
			_deviceModel = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(CentralServer.DatabaseType.ServerDatabase).GetValueOrDefault(_resource.ModelId);
			// Negative ids mark devices that do not yet exist on the server.
			IsNew = _resource.Id < 0;
			_parentId = _resource.ParentId;
			_title = _resource.Title;
			IsTitleEditable = !_resource.ConfigFlags.HasFlag(CentralServer.DeviceModelCapabilities.UnregisteredDevice);

			// New devices get a generated code in place of the copied hardware id. Because
			// ResetChanges follows, that code counts as loaded, not as an edit.
			if (IsNew)
				UpdateExternalSourceCode();

			ResetChanges();
			this.UpdateState();
		}

		public void Save(CentralServer.ICSObject resource, UpdateRequest request)
		{
			var deviceResource = (CentralServer.Device)resource;
			deviceResource.Title = _title;
			deviceResource.ParentId = _parentId;
			// Throws if no model is set, which is why the validation rule requires one.
			deviceResource.ModelId = _deviceModel.Id;

			// Models that are an external source store the generated code as the hardware id.
			// Other models store the typed hardware id.
			if (DeviceModel.IsExternalSource())
				deviceResource.HardwareId = ExternalSourceCode;
			else
				deviceResource.HardwareId = _hardwareId;

			// The device's flags are replaced by the chosen model's capabilities, not merged with
			// them.
			deviceResource.ConfigFlags = _deviceModel.Capabilities;
		}

		[TrackChanges]
		public string Title
		{
			get => _title;
			[UsedImplicitly]
			set => SetProperty2(ref _title, value, nameof(Title));
		}

		public bool CanExecuteGenerateExternalSourceCodeCommand()
		{
			return DeviceModel?.IsExternalSource() ?? false;
		}

		public void ExecuteGenerateExternalSourceCodeCommand()
		{
			UpdateExternalSourceCode();
			this.UpdateState();
		}

		private bool CanExecuteSelectDeviceModelCommand()
		{
			// New devices, or devices with no model, may pick any model. Existing OEM or
			// unregistered devices keep theirs.
			if (IsNew)
				return true;

			if (DeviceModel == null)
				return true;

			if (DeviceModel.Capabilities.HasFlag(CentralServer.DeviceModelCapabilities.OEMDevice))
				return false;

			if (DeviceModel.Capabilities.HasFlag(CentralServer.DeviceModelCapabilities.UnregisteredDevice))
				return false;

			return true;
		}

		private bool CanExecuteSelectServerCommand()
		{
			var resource = _resource;

			// Stays disabled until Load has set the resource.
			if (resource == null)
				return false;

			return !resource.ConfigFlags.HasAnyFlag(CentralServer.DeviceModelCapabilities.OEMDevice);
		}

		private void ExecuteSelectDeviceModelCommand()
		{
			var model = DeviceModel;

			// The picker hides OEM, unregistered and fly-camera models. An existing device with a
			// model may only switch to one with the same channel count; for example, a 4-channel
			// device lists only 4-channel models. The model is applied only when the picker
			// reports a selection.
			if (Utils.SelectDeviceModel(x => !x.Capabilities.HasAnyFlag(CentralServer.DeviceModelCapabilities.OEMDevice | CentralServer.DeviceModelCapabilities.UnregisteredDevice | CentralServer.DeviceModelCapabilities.FlyCameraDevice) && (IsNew || DeviceModel == null || x.ChannelCount == DeviceModel.ChannelCount), ref model, true))
				ApplyDeviceModel(model);
		}

		internal void ApplyDeviceModel(DeviceModelWrapper model)
		{
			DeviceModel = model;

			if (IsNew)
			{
				var networkPageDetailViewModel = ((DeviceViewModel)ParentViewModel).NetworkPageDetailViewModel;

				if (networkPageDetailViewModel != null)
					networkPageDetailViewModel.Port = DeviceModel?.GetDefaultPort() ?? 80;
			}
			ValidateDeviceModel();
		}

		private void ExecuteSelectServerCommand()
		{
			// The current parent id is wrapped in a Server so the picker can start from it and
			// return the new choice through the same reference.
			CentralServer.IResource deviceParent = new CentralServer.Server { Id = _parentId };

			if (Utils.SelectServerForDevice(ref deviceParent))
				ParentId = deviceParent.Id;
		}

		private void UpdateExternalSourceCode()
		{
			const string source = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			// Gives "CODE:" followed by 8 characters drawn from the 36 capitals and digits, 13
			// characters in all.
			ExternalSourceCode = $"CODE:{Misc.RandomString(8, source.ToCharArray())}";
		}

		private void ValidateDeviceModel()
		{
			if (!IsNew)
				return;

			try
			{
				using (var cts = new CancellationTokenSource())
				{
					CancellationToken token = cts.Token;
					// Clears any earlier license message before the new model is checked.
					_modelLicenseMessageFormat = null;

					if (_deviceModel != null)
					{
						var mainLicense = Globals.CurrentSession.GetDeviceLicenseForModel(DeviceModel.Id);

						// Enough licenses returns early, with no warning.
						if (Globals.CurrentSession.CanAddLicense(mainLicense, DeviceModel.LicenseChannelCount))
							return;

						DialogUtils.ShowWarning(ServerHelpers.GetNotEnoughLicensesMessage(Globals.CurrentSession.License, mainLicense));
					}
				}
			}
			finally
			{
				// In finally so Update runs on every path, including the early return and when no
				// model is set.
				Update();
			}
		}
	}
}

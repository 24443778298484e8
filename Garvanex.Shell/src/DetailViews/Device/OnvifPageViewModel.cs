/*
 * Backs the ONVIF settings page of a device. Load reads the device's ONVIF configuration element
 * and fills the change-tracked properties. IConfigurationMapUpdater.Update turns those properties
 * back into a DeviceOnvifConfiguration in a shared configuration map. An absent service mode
 * round-trips as that enum's None value, and an absent pull message limit round-trips as
 * IsPullMessageLimitSpecified being false. The constructor's validation rules check that the three
 * service modes are declared enum values and that an active, specified pull message limit lies
 * between 1 and 1000.
 */
using System;
using System.Collections.Generic;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using CentralServer;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Device
{
 public class OnvifPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater {
  private bool? _disableCache;
  private bool _disablePullPointSubscription;
  private ImagingServiceMode _imagingService;
  private bool _isPullMessageLimitSpecified;
  private MediaServiceMode _mediaService;
  private bool? _preferVersion1Services;
  private PtzServiceMode _ptzService;
  private int _pullMessageLimit;
  /// <summary>
  /// Device last passed to Load, cast from the ICSObject it received.
  /// </summary>
  private CentralServer.Device _resource;
  private bool? _useLegacyAuthentication;

  public OnvifPageViewModel() {
   // Each service-mode rule rejects any value not declared in its enum. None passes, since it is a
   // declared member that Load and Update both use.
   AddValidationRule(() => MediaService, () => this, x => Enum.IsDefined(typeof(MediaServiceMode), x.MediaService),
    x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);

   AddValidationRule(() => ImagingService, () => this, x => Enum.IsDefined(typeof(ImagingServiceMode), x.ImagingService),
    x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);

   AddValidationRule(() => PtzService, () => this, x => Enum.IsDefined(typeof(PtzServiceMode), x.PtzService),
    x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);

   // The range check applies only when pull-point subscription is enabled and a limit is
   // specified. For example, a limit of 0 fails in that state, but passes once
   // DisablePullPointSubscription is true or IsPullMessageLimitSpecified is false. This matches
   // Update, which drops the limit in those cases.
   AddValidationRule(() => PullMessageLimit, () => this, x => this.DisablePullPointSubscription || !this.IsPullMessageLimitSpecified || ValidationHelpers.IsInRange(this.PullMessageLimit, 1, 1000),
    x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 1, 1000), ValidationSeverity.Error);
  }

  /// <summary>
  /// Tells whether PullMessageLimit holds a real value. When false, Update saves no limit and the
  /// range rule skips it.
  /// </summary>
  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public bool IsPullMessageLimitSpecified {
   get => this._isPullMessageLimitSpecified;
   set => SetField2(ref this._isPullMessageLimitSpecified, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public int PullMessageLimit {
   get => this._pullMessageLimit;
   set => SetField2(ref this._pullMessageLimit, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public bool DisablePullPointSubscription {
   get => this._disablePullPointSubscription;
   set => SetField2(ref this._disablePullPointSubscription, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public bool? PreferVersion1Services {
   get => this._preferVersion1Services;
   set => SetField2(ref this._preferVersion1Services, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public MediaServiceMode MediaService {
   get => this._mediaService;
   set => SetField2(ref this._mediaService, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public ImagingServiceMode ImagingService {
   get => this._imagingService;
   set => SetField2(ref this._imagingService, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public PtzServiceMode PtzService {
   get => this._ptzService;
   set => SetField2(ref this._ptzService, value);
  }

  /// <summary>
  /// Nullable, though Load always sets true or false. Update copies it unchanged, as it does
  /// UseLegacyAuthentication and PreferVersion1Services.
  /// </summary>
  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public bool? DisableCache {
   get => this._disableCache;
   set => SetField2(ref this._disableCache, value);
  }

  [NotifyPropertyChanged(false)]
  [TrackChanges]
  public bool? UseLegacyAuthentication {
   get => this._useLegacyAuthentication;
   set => SetField2(ref this._useLegacyAuthentication, value);
  }

  /// <summary>
  /// Replaces whatever is stored under the DeviceOnvif key with a new object built from the current
  /// properties. Other keys in the map are left untouched.
  /// </summary>
  void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration) {
   IDictionary<string, object> dictionary = configuration;
   string deviceOnvif = DeviceModelFeature.DeviceOnvif;
   DeviceOnvifConfiguration onvifConfiguration = new DeviceOnvifConfiguration {UseLegacyAuthentication = this.UseLegacyAuthentication, DisableCache = this.DisableCache, PreferVersion1Services = this.PreferVersion1Services};
   DeviceOnvifConfiguration onvifConfiguration1 = onvifConfiguration;
   MediaServiceMode? nullable1;
   // None is written as null, so a mode left at None is absent from the saved configuration and
   // reads back as None in Load.
   if (this.MediaService != MediaServiceMode.None) {
    MediaServiceMode mediaService = this.MediaService;
    nullable1 = mediaService;
   } else
    nullable1 = new MediaServiceMode?();
   onvifConfiguration1.MediaService = nullable1;
   DeviceOnvifConfiguration onvifConfiguration2 = onvifConfiguration;
   ImagingServiceMode? nullable2;
   if (this.ImagingService != ImagingServiceMode.None) {
    ImagingServiceMode imagingService = this.ImagingService;
    nullable2 = imagingService;
   } else
    nullable2 = new ImagingServiceMode?();
   onvifConfiguration2.ImagingService = nullable2;
   DeviceOnvifConfiguration onvifConfiguration3 = onvifConfiguration;
   PtzServiceMode? nullable3;
   if (this.PtzService != PtzServiceMode.None) {
    PtzServiceMode ptzService = this.PtzService;
    nullable3 = ptzService;
   } else
    nullable3 = new PtzServiceMode?();
   onvifConfiguration3.PtzService = nullable3;
   DeviceOnvifConfiguration onvifConfiguration4 = onvifConfiguration;
   int? nullable4;
   // The limit is kept only when subscription is enabled and a limit is specified. For example,
   // enabled and specified with 50 gives 50, while disabling subscription gives null whatever the
   // limit.
   if (!this.DisablePullPointSubscription) {
    if (!this.IsPullMessageLimitSpecified) {
     nullable4 = new int?();
    } else {
     int pullMessageLimit = this.PullMessageLimit;
     nullable4 = pullMessageLimit;
    }
   } else
    nullable4 = new int?();
   onvifConfiguration4.PullMessageLimit = nullable4;
   // Unlike the other values, this flag is always written with a value, false included.
   onvifConfiguration.DisablePullPointSubscription = new bool?(this.DisablePullPointSubscription);
   dictionary[deviceOnvif] = onvifConfiguration;
  }

  public void Load(ICSObject resource, ObjectResult response) {
   // Throws InvalidCastException if the resource is not a CentralServer.Device.
   this._resource = (CentralServer.Device)resource;
   CentralServer.Device device = this._resource;
   // Null when the device configuration has no ONVIF element. Every read below goes through ?., so
   // that case falls back to the defaults.
   DeviceOnvifConfiguration onvifConfiguration = ConfigSerializer.Default.GetElement<DeviceOnvifConfiguration>(device.Configuration, DeviceModelFeature.DeviceOnvif);
   DeviceModelWrapper deviceModelWrapper = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Config).GetValueOrDefault(device.ModelId);
   MediaServiceMode? nullable1 = onvifConfiguration?.MediaService;
   this.MediaService = nullable1 ?? MediaServiceMode.None;
   ImagingServiceMode? nullable2 = onvifConfiguration?.ImagingService;
   this.ImagingService = nullable2 ?? ImagingServiceMode.None;
   PtzServiceMode? nullable3 = onvifConfiguration?.PtzService;
   this.PtzService = nullable3 ?? PtzServiceMode.None;
   bool? nullable4;
   // Only an existing device whose model's data dictionary has the ONVIF feature key defaults
   // UseLegacyAuthentication to true. A new device, or one whose model lacks the key, defaults it
   // to false. All other defaults match in both branches.
   if (!device.IsNew() && deviceModelWrapper.DataDictionary.ContainsKey(DeviceModelFeature.DeviceOnvif)) {
    nullable4 = onvifConfiguration?.UseLegacyAuthentication;
    this.UseLegacyAuthentication = new bool?(nullable4 ?? true);
    nullable4 = onvifConfiguration?.DisableCache;
    this.DisableCache = new bool?(nullable4 ?? false);
    nullable4 = onvifConfiguration?.PreferVersion1Services;
    this.PreferVersion1Services = new bool?(nullable4 ?? false);
    // Specified is false both when the element is missing and when it has no limit. The limit then
    // becomes 0, which the range rule ignores because Specified is false.
    this.IsPullMessageLimitSpecified = onvifConfiguration?.PullMessageLimit.HasValue ?? false;
    this.PullMessageLimit = onvifConfiguration?.PullMessageLimit ?? 0;
    nullable4 = onvifConfiguration?.DisablePullPointSubscription;
    this.DisablePullPointSubscription = nullable4 ?? false;
   } else {
    nullable4 = onvifConfiguration?.UseLegacyAuthentication;
    this.UseLegacyAuthentication = new bool?(nullable4 ?? false);
    nullable4 = onvifConfiguration?.DisableCache;
    this.DisableCache = new bool?(nullable4 ?? false);
    nullable4 = onvifConfiguration?.PreferVersion1Services;
    this.PreferVersion1Services = new bool?(nullable4 ?? false);
    this.IsPullMessageLimitSpecified = onvifConfiguration?.PullMessageLimit.HasValue ?? false;
    this.PullMessageLimit = onvifConfiguration?.PullMessageLimit ?? 0;
    nullable4 = onvifConfiguration?.DisablePullPointSubscription;
    this.DisablePullPointSubscription = nullable4 ?? false;
   }
   // Runs only after every property has been assigned, so the values just loaded, rather than
   // those of an earlier device, are what ResetChanges and UpdateState see.
   ResetChanges();
   UpdateState();
  }

  public void Save(ICSObject resource, UpdateRequest request) {
  }
 }
}

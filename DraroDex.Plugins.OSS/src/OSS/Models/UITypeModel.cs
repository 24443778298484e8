/*
 * Holds the data and WPF-bindable models behind a search-preset, server-connection, user and
 * camera-selection UI. Plain containers such as Map, ServerConnection, User and
 * ServerConnectionStatus only carry values. The notifying models raise PropertyChanged from their
 * setters so bound views refresh. Several also raise custom events that let an owning view model
 * react to a checkbox. SupportedCameraModel owns a collection of SupportedFuntionModel items and
 * pushes its checked state into them, using the IsUpdate… flags on both types to decide when those
 * custom events fire. Disposal mostly nulls references: UserPresetData disposes its preset objects
 * in a fixed order, while several other types only set their disposed flag.
 */
using System;
using System.Linq;

namespace DraroDex.Plugins.OSS.Models
{

    /// <summary>
    /// Bundles one saved search preset: an ID and name, one criteria object per search category, a
    /// camera selection list and two free-form include strings. The constructor creates every
    /// preset object and the camera list, so callers can fill criteria without null checks until
    /// the instance is disposed.
    /// </summary>
    public class UserPresetData : IDisposable
    {
        /// <summary>
        /// Set at the very start of Dispose(bool), before any member is released, so a second
        /// Dispose call returns at once, even one that follows an exception thrown while disposing
        /// a child.
        /// </summary>
        private bool _DisposedValue;

        public string PresetID { get; set; }
        public string PresetName { get; set; }
        /// <summary>
        /// Defaults to false and is neither read nor changed by this class; disposal leaves it as
        /// is.
        /// </summary>
        public bool LatestSearchCondition { get; set; } = false;

        public Models.Class.FaceItemPreset FacePreset { get; set; }

        public Models.Class.PeopleItemPreset PeoplePreset { get; set; }

        public Models.Class.VehicleItemPreset VehiclePreset { get; set; }

        public Models.Class.GenderItemPreset GenderPreset { get; set; }

        public Models.Class.AgeItemPreset AgePreset { get; set; }

        public Models.Class.HairItemPreset HairPreset { get; set; }

        public Models.Class.HatItemPreset HatPreset { get; set; }

        public Models.Class.UpperItemPreset UpperPreset { get; set; }

        public Models.Class.LowerItemPreset LowerPreset { get; set; }

        public Models.Class.GlassesItemPreset GlassesPreset { get; set; }

        public Models.Class.BeardItemPreset BeardPreset { get; set; }

        public Models.Class.FaceMaskItemPreset FaceMaskPreset { get; set; }

        public Models.Class.DatetimeItemPreset DatetimePreset { get; set; }

        /// <summary>
        /// Per-camera selections for the preset. Disposal calls Dispose on each element, so every
        /// element must be non-null by then.
        /// </summary>
        public System.Collections.Generic.List<Models.Class.CameraItemSelectPreset> CameraSelectPreset { get; set; }

        /// <summary>
        /// Kept as plain strings alongside DatetimePreset and CameraSelectPreset; both strings are
        /// set to null on disposal.
        /// </summary>
        public string IncludeDatetime { get; set; }

        public string IncludeCamera { get; set; }

        public Models.Class.BagItemPreset BagPreset { get; set; }

        public Models.Class.ShoesItemPreset ShoesPreset { get; set; }

        public Models.Class.LPRItemPreset LPRPreset { get; set; }

        public Models.Class.OCR.OCRItemPreset OCRPreset { get; set; }

        public Models.Class.Container.ContainerItemPreset ContainerPreset { get; set; }
        
        public Models.Class.SearchInterest.InterestAreaSearchItemPreset InterestAreaSearchPreset { get; set; }
        /// <summary>
        /// Defaults to false and, like LatestSearchCondition, keeps its value through disposal.
        /// </summary>
        public bool TimeSlotPreset { get; set; } = false;

        /// <summary>
        /// Creates a fresh, empty criteria object for every preset property, so a new
        /// UserPresetData never exposes a null preset. IncludeDatetime and IncludeCamera stay null
        /// until assigned.
        /// </summary>
        public UserPresetData()
        {
            FacePreset = new Models.Class.FaceItemPreset();
            PeoplePreset = new Models.Class.PeopleItemPreset();
            VehiclePreset = new Models.Class.VehicleItemPreset();
            GenderPreset = new Models.Class.GenderItemPreset();
            AgePreset = new Models.Class.AgeItemPreset();
            HairPreset = new Models.Class.HairItemPreset();
            HatPreset = new Models.Class.HatItemPreset();
            UpperPreset = new Models.Class.UpperItemPreset();
            LowerPreset = new Models.Class.LowerItemPreset();
            GlassesPreset = new Models.Class.GlassesItemPreset();
            BeardPreset = new Models.Class.BeardItemPreset();
            FaceMaskPreset = new Models.Class.FaceMaskItemPreset();
            DatetimePreset = new Models.Class.DatetimeItemPreset();
            CameraSelectPreset = new System.Collections.Generic.List<Models.Class.CameraItemSelectPreset>();
            BagPreset = new Models.Class.BagItemPreset();
            ShoesPreset = new Models.Class.ShoesItemPreset();
            LPRPreset = new Models.Class.LPRItemPreset();
            OCRPreset = new Models.Class.OCR.OCRItemPreset();
            ContainerPreset = new Models.Class.Container.ContainerItemPreset();
            InterestAreaSearchPreset = new Class.SearchInterest.InterestAreaSearchItemPreset();
        }

        /// <summary>
        /// Disposes the nine person-attribute presets, from GenderPreset through FaceMaskPreset,
        /// and nulls each reference. Every block checks for null first, so the method tolerates
        /// presets that were already cleared or replaced with null by a caller. Dispose(bool) calls
        /// it between the vehicle and datetime presets.
        /// </summary>
        protected void DisposeAttributes()
        {
            if (GenderPreset != null)
            {
                GenderPreset.Dispose();
                GenderPreset = null;
            }

            if (AgePreset != null)
            {
                AgePreset.Dispose();
                AgePreset = null;
            }
            if (HairPreset != null)
            {
                HairPreset.Dispose();
                HairPreset = null;
            }
            if (HatPreset != null)
            {
                HatPreset.Dispose();
                HatPreset = null;
            }
            if (UpperPreset != null)
            {
                UpperPreset.Dispose();
                UpperPreset = null;
            }
            if (LowerPreset != null)
            {
                LowerPreset.Dispose();
                LowerPreset = null;
            }
            if (GlassesPreset != null)
            {
                GlassesPreset.Dispose();
                GlassesPreset = null;
            }
            if (BeardPreset != null)
            {
                BeardPreset.Dispose();
                BeardPreset = null;
            }
            if (FaceMaskPreset != null)
            {
                FaceMaskPreset.Dispose();
                FaceMaskPreset = null;
            }
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true when called from Dispose() and false from a
        /// finalizer path. Only the true path releases managed members; either way the instance is
        /// marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
                // With disposing false the flag is already set, so this call and every later call
                // release nothing.
                if (!disposing)
                    return;

                // The identity strings are cleared first so the instance can no longer be matched
                // by ID or name once teardown starts.
                PresetID = null;
                PresetName = null;

                // Face, people and vehicle presets are released first, then the attribute group in
                // DisposeAttributes, then the datetime preset and cameras. Each reference is
                // nulled after Dispose, so code reading the preset afterwards sees null.
                if (FacePreset != null)
                {
                    FacePreset.Dispose();
                    FacePreset = null;
                }

                if (PeoplePreset != null)
                {
                    PeoplePreset.Dispose();
                    PeoplePreset = null;
                }

                if (VehiclePreset != null)
                {
                    VehiclePreset.Dispose();
                    VehiclePreset = null;
                }

                // Delegates the nine attribute presets to one protected method that derived types
                // can also call.
                DisposeAttributes();

                if (DatetimePreset != null)
                {
                    DatetimePreset.Dispose();
                    DatetimePreset = null;
                }

                // Each camera entry is disposed before the list is emptied and dropped. The Clear
                // call means any other holder of the same list reference is left with no disposed
                // items.
                if (CameraSelectPreset != null)
                {
                    foreach (var camera in CameraSelectPreset)
                    {
                        camera.Dispose();
                    }
                    CameraSelectPreset.Clear();
                    CameraSelectPreset = null;
                }

                // The include strings are cleared last.
                IncludeCamera = null;
                IncludeDatetime = null;
            }
        }

        /// <summary>
        /// Public entry point. It passes true so managed members are released, and it does not call
        /// GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// One checkable direction option for a list. Checking or unchecking reports the option's
    /// DirectionValue, not its display text, to the OnHandleDirectionItemChecked subscriber, then
    /// notifies bindings.
    /// </summary>
    public class DirectionModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private bool _IsCheckedDirection;
        public bool IsCheckedDirection
        {
            get { return _IsCheckedDirection; }
            // There is no equality check, so assigning the current value again still raises both
            // notifications. For example, with DirectionValue "X", setting true raises
            // OnHandleDirectionItemChecked("X", true) first, then PropertyChanged for
            // IsCheckedDirection.
            set
            {
                _IsCheckedDirection = value;
                OnHandleDirectionItemChecked?.Invoke(DirectionValue, _IsCheckedDirection);
                OnPropertyChanged("IsCheckedDirection");
            }
        }
        private string _DirectionText;
        /// <summary>
        /// Display text for the option. Its setter always raises PropertyChanged, including when
        /// Dispose clears it.
        /// </summary>
        public string DirectionText
        {
            get { return _DirectionText; }
            set
            {
                _DirectionText = value;
                OnPropertyChanged("DirectionText");
            }
        }

        /// <summary>
        /// Key passed to the checked handler. As an auto-property it raises no change notification.
        /// </summary>
        public string DirectionValue { get; set; }

        /// <summary>
        /// Plain integer with no change notification; this class never reads it.
        /// </summary>
        public int DirectionSort { get; set; }

        public event OnHandleDirectionItemCheckedEventHandler OnHandleDirectionItemChecked;
        /// <summary>
        /// Signature of the checked handler: the option's DirectionValue and its new checked state.
        /// </summary>
        public delegate void OnHandleDirectionItemCheckedEventHandler(string directionValue, bool state);

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no argument is given. The
        /// setters in this class pass their names explicitly instead.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support
        private bool _DisposedValue = false;

        /// <summary>
        /// Dispose(true) clears DirectionText through its setter, so subscribers still attached get
        /// a PropertyChanged for it. DirectionValue is an auto-property and clears silently.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    DirectionText = null;
                    DirectionValue = null;
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Container for Map data
    /// </summary>
    public class Map : IDisposable
    {
        private bool _DisposedValue = false;

        /// <summary>
        /// Starts as an empty list, so cameras can be added to a new Map without a null check.
        /// </summary>
        public System.Collections.Generic.List<CameraMap> CameraMaps { get; set; } = new System.Collections.Generic.List<CameraMap>();
        public string MapID { get; set; }
        public string MapName { get; set; }
        /// <summary>
        /// Icon bytes held as an array of nullable bytes, unlike MapData, which is a plain byte
        /// array.
        /// </summary>
        public Nullable<byte>[] CameraIconData { get; set; }
        public byte[] MapData { get; set; }



        #region  IDisposable Support 

        /// <summary>
        /// Disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the disposed flag when disposing is true. The camera list and byte arrays
            // keep their references after disposal.
            if (!_DisposedValue && disposing)
            {
                _DisposedValue = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

    /// <summary>
    /// Pairs a display string with a ModeDisplayType value, suited to a list where the text is
    /// shown and the enum value is used.
    /// </summary>
    public class ModeDisplayItem
    {
        public string ModeDisplayText { get; set; }
        public DraroDex.Plugins.OSS.Common.Constants.ModeDisplayType ModeDisplayType { get; set; }
    }

    /// <summary>
    /// Connection settings for one server, keyed by ItemId. Every member is a plain auto-property
    /// with no change notification.
    /// </summary>
    public class ServerConnection : IDisposable
    {
        private bool _DisposedValue;

        public System.Guid ItemId { get; set; }

        public string IPAddress { get; set; }

        /// <summary>
        /// Defaults to 8090 until a caller assigns another port.
        /// </summary>
        public int Port { get; set; } = 8090;

        public bool SSL { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Only marks the instance disposed when disposing is true; the connection fields keep
        /// their values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue && disposing)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// Bindable server entry for a server list or tree. Only ServerName, IconServerName and
    /// IsSelected raise PropertyChanged; the remaining connection and status fields are plain
    /// auto-properties, so bindings do not see later changes to them.
    /// </summary>
    public class ServerConnectionModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private string _ServerName;
        public string ServerName
        {
            get { return _ServerName; }
            // Each assignment of a name also rebuilds the server icon from the Tree_Server
            // resource through BaseViewModel.BitmapToImageSource. This raises a second
            // PropertyChanged for IconServerName, even when the name is unchanged.
            set
            {
                _ServerName = value;
                OnPropertyChanged("ServerName");
                IconServerName = Domain.Models.BaseViewModel.BitmapToImageSource(Properties.Resources.Tree_Server);
            }
        }
        private System.Windows.Media.ImageSource _IconServerName;
        public System.Windows.Media.ImageSource IconServerName
        {
            get { return _IconServerName; }
            set
            {
                _IconServerName = value;
                OnPropertyChanged("IconServerName");
            }
        }
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// The ports are kept as strings here, while ServerConnection stores a single integer Port.
        /// </summary>
        public string IPAddress { get; set; }
        public string HttpPort { get; set; }
        public string HttpsPort { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public string ConnectionStatus { get; set; }
        public string WebAccess { get; set; }
        public string Version { get; set; }
        public string MultiAISoftVersion { get; set; }

        /// <summary>
        /// These three flags default to false and raise no notification when changed.
        /// </summary>
        public bool HttpCheck { get; set; } = false;

        public bool HttpsCheck { get; set; } = false;

        public bool IsTestConnected { get; set; } = false;

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support
        private bool _DisposedValue = false;

        /// <summary>
        /// Marks the instance disposed regardless of the disposing argument and clears none of the
        /// fields.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Flat menu entry that links to its parent through ParentId. No tree is built in this class.
    /// </summary>
    public class MainMenuModel
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
    }


    /// <summary>
    /// String-only status record with the same status field names as ServerConnectionModel, except
    /// that the connection state is named StatusConnection here rather than ConnectionStatus.
    /// </summary>
    public class ServerConnectionStatus
    {
        public string IPAddress { get; set; }
        public string StatusConnection { get; set; }
        public string WebAccess { get; set; }
        public string Version { get; set; }
        public string MultiAISoftVersion { get; set; }
        public string HttpPort { get; set; }
        public string HttpsPort { get; set; }
    }
    /// <summary>
    /// Bindable wrapper around a single camera name.
    /// </summary>
    public class StatusAllCameraModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private string _Name;

        /// <summary>
        /// The field: target applies NonSerialized to the compiler-generated delegate field behind
        /// the event, so handlers are not part of serialized state.
        /// </summary>
        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// The setter always raises PropertyChanged, even for an unchanged value.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Clearing Name through its setter raises PropertyChanged for Name during
                    // disposal if subscribers are still attached.
                    Name = null;
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// One checkable supported function shown under a supported camera entry. Its check state can
    /// report a change to an owner through OnHandleSelectFunctionSupported, gated by
    /// IsUpdateSupportFuntion.
    /// </summary>
    [System.Serializable]
    public class SupportedFuntionModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Nullable, so the check state can be true, false or null.
        /// </summary>
        private bool? _IsSupportedFuntionChecked;
        [field: System.NonSerialized]
        public event OnHandleSelectFunctionSupportedEventHandler OnHandleSelectFunctionSupported;
        /// <summary>
        /// The handler receives the new check state, the owning app key (SupportedApp) and the
        /// display text of the function.
        /// </summary>
        public delegate void OnHandleSelectFunctionSupportedEventHandler(bool? status, string supportedApp, string functionSupported);

        /// <summary>
        /// Starts true, so a new item raises OnHandleSelectFunctionSupported for nothing until a
        /// caller clears the flag. SupportedCameraModel.ChangeStatusFuntionSupported leaves it
        /// false on each child it updates.
        /// </summary>
        public bool IsUpdateSupportFuntion { get; set; } = true;
        public bool? IsSupportedFuntionChecked
        {
            get { return _IsSupportedFuntionChecked; }
            set
            {
                // Equals compares the boxed nullable values, so true→true and null→null return
                // early with no notification. A change such as null→false passes the check.
                if (!Equals(_IsSupportedFuntionChecked, value))
                {
                    _IsSupportedFuntionChecked = value;
                    OnPropertyChanged("IsSupportedFuntionChecked");
                    // PropertyChanged is always raised on a real change. The owner's handler is
                    // called only when the flag is false, so the owner's bulk updates do not
                    // re-enter its own handler.
                    if (!IsUpdateSupportFuntion)
                    {
                        OnHandleSelectFunctionSupported?.Invoke(value, SupportedApp, TextSupportedFuntion);
                    }
                }
            }
        }

        private string _SupportedFuntionValue;
        /// <summary>
        /// Plain value with no change notification, unlike the icon and text properties.
        /// </summary>
        public string SupportedFuntionValue
        {
            get { return _SupportedFuntionValue; }
            set
            {
                _SupportedFuntionValue = value;
            }
        }

        /// <summary>
        /// The icon field is kept out of serialization, so it is null after deserialization until
        /// reassigned.
        /// </summary>
        [System.NonSerialized]
        private System.Windows.Media.ImageSource _IconSupportedFuntion;
        public System.Windows.Media.ImageSource IconSupportedFuntion
        {
            get { return _IconSupportedFuntion; }
            set
            {
                _IconSupportedFuntion = value;
                OnPropertyChanged("IconSupportedFuntion");
            }
        }

        private string _TextSupportedFuntion;
        public string TextSupportedFuntion
        {
            get { return _TextSupportedFuntion; }
            set
            {
                _TextSupportedFuntion = value;
                OnPropertyChanged("TextSupportedFuntion");
            }
        }

        /// <summary>
        /// App key passed to the selection handler. It is not cleared on disposal.
        /// </summary>
        public string SupportedApp { get; set; }

        #region INotifyPropertyChanged members

        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so code outside the item can also raise PropertyChanged for any property name.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion


        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    IconSupportedFuntion = null;
                    TextSupportedFuntion = null;
                    // This goes through the property setter. If the state was not already null and
                    // IsUpdateSupportFuntion is false, OnHandleSelectFunctionSupported fires with
                    // null during disposal.
                    IsSupportedFuntionChecked = null;
                    SupportedFuntionValue = null;
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this instance after the managed members
            // are cleared.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }

    public class TestServerResult
    {
        /// <summary>
        /// Result starts as an empty string, not null. Url stays null until a caller assigns a
        /// builder.
        /// </summary>
        public string Result { get; set; } = string.Empty;
        public System.Text.StringBuilder Url { get; set; }
    }

    /// <summary>
    /// Container for user info
    /// </summary>
    public class User : IDisposable
    {
        private bool _DisposedValue;

        /// <summary>
        /// Per-user settings record. Several permissions are nullable bools, so "not provided"
        /// (null) is kept apart from false; the attribute lists and AccessCameras stay null until
        /// assigned.
        /// </summary>
        public string UserName { get; set; }

        public bool AllowFaceWatchlist { get; set; }

        public bool AllowPeopleWatchlist { get; set; }
        public Nullable<bool> AllowVehicleWatchlist { get; set; }
        public Nullable<bool> AllowLPRWatchlist { get; set; }
        public Nullable<bool> AllowOCRWatchlist { get; set; }
        public Nullable<bool> AllowContainerWatchlist { get; set; }

        public int StartPlaybackTime { get; set; }

        /// <summary>
        /// Nullable, so a missing limit is null rather than zero.
        /// </summary>
        public Nullable<int> MaxSearchResult { get; set; }

        public string ThumbnailDisplayOptions { get; set; }

        /// <summary>
        /// Defaults to true, unlike the other boolean flags, which default to false.
        /// </summary>
        public bool HasDisplayInformation { get; set; } = true;

        public string OCR_ThumbnailDisplayOptions { get; set; }

        public string Container_ThumbnailDisplayOptions { get; set; }

        public bool AllowPlugin { get; set; }

        public bool IsAdmin { get; set; }

        public System.Collections.Generic.List<string> AccessCameras { get; set; }

        public int Language { get; set; }

        public System.Collections.Generic.List<string> AvailableFaceAttributes { get; set; }

        public System.Collections.Generic.List<string> AvailablePeopleAttributes { get; set; }
        public System.Collections.Generic.List<string> AvailableVehicleAttributes { get; set; }

        public System.Collections.Generic.List<string> AvailableLPRAttributes { get; set; }
        public System.Collections.Generic.List<string> AvailableContainerAttributes { get; set; }

        public string OCRCodeDisplayName { get; set; }

        public string OCRFilterDisplayName { get; set; }

        public string InformationPosition { get; set; }

        public Nullable<bool> AllowFreeTextSearch { get; set; }

        #region IDisposable Support

        /// <summary>
        /// Disposing
        /// </summary>
        /// <param name="disposing">if true</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the disposed flag when disposing is true; lists and strings keep their
            // references.
            if (!_DisposedValue && disposing)
            {

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

    /// <summary>
    /// Bindable user-management row that relies on ViewModelBase for OnPropertyChanged. Every
    /// setter notifies unconditionally.
    /// </summary>
    public class UserMng : ViewModels.ViewModelBase, IDisposable
    {
        private string _UserName;
        private bool _AllowFaceWatchlist;
        private bool _DisposedValue;
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; OnPropertyChanged("UserName"); }
        }

        public bool AllowFaceWatchlist
        {
            get { return _AllowFaceWatchlist; }
            set { _AllowFaceWatchlist = value; OnPropertyChanged("AllowFaceWatchlist"); }
        }

        private bool _AllowPeopleWatchlist;
        public bool AllowPeopleWatchlist { 
            get { return _AllowPeopleWatchlist; }
            set { _AllowPeopleWatchlist = value; OnPropertyChanged("AllowPeopleWatchlist"); } 
        }
        private System.Nullable<bool> _AllowVehicleWatchlist;
        public System.Nullable<bool> AllowVehicleWatchlist
        {
            get { return _AllowVehicleWatchlist; }
            set
            {
                // A missing value is stored as true: setting null stores true, setting false
                // stores false. Because of this the getter returns null only before the first
                // assignment. The same rule applies to the LPR, OCR and container flags below.
                _AllowVehicleWatchlist = (value.HasValue == false) ? true : value;
                OnPropertyChanged("AllowVehicleWatchlist");
            }
        }

        private System.Nullable<bool> _AllowLPRWatchlist;
        public System.Nullable<bool> AllowLPRWatchlist
        {
            get { return _AllowLPRWatchlist; }
            set
            {
                _AllowLPRWatchlist = (value.HasValue == false) ? true : value;
                OnPropertyChanged("AllowLPRWatchlist");
            }
        }

        private System.Nullable<bool> _AllowOCRWatchlist;
        public System.Nullable<bool> AllowOCRWatchlist
        {
            get { return _AllowOCRWatchlist; }
            set
            {
                _AllowOCRWatchlist = (value.HasValue == false) ? true : value;
                OnPropertyChanged("AllowOCRWatchlist");
            }
        }

        private System.Nullable<bool> _AllowContainerWatchlist;
        public System.Nullable<bool> AllowContainerWatchlist
        {
            get { return _AllowContainerWatchlist; }
            set
            {
                _AllowContainerWatchlist = (value.HasValue == false) ? true : value;
                OnPropertyChanged("AllowContainerWatchlist");
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Disposing
        /// </summary>
        /// <param name="disposing">if true</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the disposed flag; no property is cleared.
            if (!_DisposedValue && disposing)
            {

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

    /// <summary>
    /// One gender filter option. GenderName is the display text, and GenderValueRequest is a
    /// separate value that raises no notification.
    /// </summary>
    public class FaceMatchingGenderItem : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        private string _GenderName;
        public string GenderName
        {
            get { return _GenderName; }
            set
            {
                _GenderName = value;
                OnPropertyChanged("GenderName");
            }
        }

        /// <summary>
        /// Not notified and not cleared on disposal, unlike GenderName.
        /// </summary>
        public string GenderValueRequest { get; set; }

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Clearing GenderName through its setter raises PropertyChanged during
                    // disposal.
                    GenderName = null;
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// One checkable matching-status filter option with a notified display name.
    /// </summary>
    public class FaceMatchingMatchingStatusItem : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        private string _MatchingName;
        public string MatchingName
        {
            get { return _MatchingName; }
            set
            {
                _MatchingName = value;
                OnPropertyChanged("MatchingName");
            }
        }

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


        #endregion

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    // Goes through the setter, so subscribers get a PropertyChanged for
                    // MatchingName with a null value.
                    MatchingName = null;
                }

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// A supported app entry in a camera-selection list. It owns SupportedFuntions children and,
    /// when checked by the user, raises three events to its owner and pushes the same state down to
    /// every child.
    /// </summary>
    [System.Serializable]
    public class SupportedCameraModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Defaults to false, so changes to IsSupportedAppChecked fire the owner events unless a
        /// caller sets this to true around programmatic updates.
        /// </summary>
        public bool IsUpdateSupportCameraItem { get; set; } = false;

        [field: System.NonSerialized]
        public event OnHandleDislayCameraSelectedEventHandler OnHandleDislayCameraSelected;
        /// <summary>
        /// isLoaded is always passed as false from IsSupportedAppChecked.
        /// </summary>
        public delegate void OnHandleDislayCameraSelectedEventHandler(bool isLoaded);

        [field: System.NonSerialized]
        public event OnHandleSelectCameraBySupportedAppEventHandler OnHandleSelectCameraBySupportedApp;
        public delegate void OnHandleSelectCameraBySupportedAppEventHandler(bool? status, string supportedItem);
        [field: System.NonSerialized]
        public event OnHandleSupportedCameraChangeEventHandler OnHandleSupportedCameraChange;
        public delegate void OnHandleSupportedCameraChangeEventHandler();


        private bool? _IsSupportedAppChecked;
        /// <summary>
        /// There is no equality check, so reassigning the same value repeats the cascade. When
        /// IsUpdateSupportCameraItem is false, the order is: select cameras by SupportedValue,
        /// refresh the camera display, report a generic change, then copy the state to the
        /// children. For example, setting true raises OnHandleSelectCameraBySupportedApp(true,
        /// SupportedValue), OnHandleDislayCameraSelected(false) and
        /// OnHandleSupportedCameraChange(), then marks each child true.
        /// </summary>
        public bool? IsSupportedAppChecked
        {
            get { return _IsSupportedAppChecked; }
            set
            {
                _IsSupportedAppChecked = value;
                OnPropertyChanged("IsSupportedAppChecked");
                if (!IsUpdateSupportCameraItem)
                {
                    OnHandleSelectCameraBySupportedApp?.Invoke(value, SupportedValue);
                    OnHandleDislayCameraSelected?.Invoke(isLoaded: false);
                    OnHandleSupportedCameraChange?.Invoke();
                    // Runs after the three events, so owner handlers still see the children's
                    // previous check states.
                    ChangeStatusFuntionSupported(value);
                }
            }
        }

        public string SupportedValue { get; set; }

        [System.NonSerialized]
        private System.Windows.Media.ImageSource _IconSupported;
        public System.Windows.Media.ImageSource IconSupported
        {
            get { return _IconSupported; }
            set
            {
                _IconSupported = value;
                OnPropertyChanged("IconSupported");
            }
        }

        private string _TextSupported;
        public string TextSupported
        {
            get { return _TextSupported; }
            set
            {
                _TextSupported = value;
                OnPropertyChanged("TextSupported");
            }
        }

        private bool _HasSupportedFuntion;
        public bool HasSupportedFuntion
        {
            get { return _HasSupportedFuntion; }
            set
            {
                _HasSupportedFuntion = value;
                OnPropertyChanged("HasSupportedFuntion");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<SupportedFuntionModel> _SupportedFuntions;
        /// <summary>
        /// Child function items. Replacing the collection raises PropertyChanged, but adding or
        /// removing items is reported only by the ObservableCollection itself.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SupportedFuntionModel> SupportedFuntions
        {
            get { return _SupportedFuntions; }
            set
            {
                _SupportedFuntions = value;
                OnPropertyChanged("SupportedFuntions");
            }
        }

        private bool _IsExpandedSupported;
        public bool IsExpandedSupported
        {
            get { return _IsExpandedSupported; }
            set
            {
                _IsExpandedSupported = value;
                OnPropertyChanged("IsExpandedSupported");
            }
        }

        /// <summary>
        /// Backing field for a flag that only raises notification; this class never reads it.
        /// </summary>
        private bool _HasRecordingWindowType;

        public bool HasRecordingWindowType
        {
            get { return _HasRecordingWindowType; }
            set
            {
                _HasRecordingWindowType = value;
                OnPropertyChanged("HasRecordingWindowType");
            }
        }

        /// <summary>
        /// Plain integer with no change notification; this class never reads it.
        /// </summary>
        public int SortIndex { get; set; }

        #region "Private Method"
        /// <summary>
        /// Copies the parent state to each child without letting the children raise
        /// OnHandleSelectFunctionSupported. Null or empty collections are skipped.
        /// </summary>
        private void ChangeStatusFuntionSupported(bool? status)
        {
            if (SupportedFuntions != null && SupportedFuntions.Any())
            {
                foreach (var item in SupportedFuntions)
                {
                    // Raising the flag first makes the child's setter update and notify bindings
                    // but skip its handler.
                    item.IsUpdateSupportFuntion = true;
                    item.IsSupportedFuntionChecked = status;
                    // Each child is left with the flag false, even though new children start with
                    // true. After the first cascade, direct changes to a child raise its handler.
                    item.IsUpdateSupportFuntion = false;
                }
            }
        }


        #endregion

        #region INotifyPropertyChanged members

        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    SupportedValue = null;
                }
                // The icon is cleared outside the disposing check, so it is nulled and notified
                // even when disposing is false. SupportedValue is cleared only on the disposing
                // path.
                IconSupported = null;
                _DisposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

/*
 * Holds the network settings shown on one device bulk-edit page and moves them between the parent
 * device view model and the page's editable properties. The constructor creates the properties,
 * makes Host read-only, registers every property as a submodel, and attaches a port range rule and
 * a password validator. Load fills the properties from the parent's BulkData and resets change
 * tracking. Save writes only changed values into the parent's SaveBulkData, and writes the
 * password whenever IsPasswordSet is true. Both return at once while the page's nav bar item is
 * hidden.
 */
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.BulkEdit.Device;

/// <summary>
/// Network Page View Model.
/// </summary>
[View(typeof(NetworkDetailPageView))]
public class NetworkPageDetailViewModel : PageViewModel
{
    /// \brief Constructs a new instance of the <see cref="T:Garvanex.Shell.Views.BulkEdit.Device.NetworkPageDetailViewModel" /> class.
    /// 
    public NetworkPageDetailViewModel(DeviceViewModel parent)
    {
        this._parent = parent;

        Host = new BaseProperty<string>(null);
        Port = new BaseProperty<int>(null);
        SecureConnection = new BaseProperty<bool>(null);
        Username = new BaseProperty<string>(null);
        PasswordBlock = new PasswordBlockProperty();

        // Host is read-only here, and Save never writes it back.
        Host.SetReadOnly(true);

        // Register child submodels
        RegisterSubModel(() => Host);
        RegisterSubModel(() => Port);
        RegisterSubModel(() => SecureConnection);
        RegisterSubModel(() => Username);
        RegisterSubModel(() => PasswordBlock);

        // Port validation rule
        Port.AddValidationRule(() => Port.Value, () => this, x => !Port.IsChanged || ValidationHelpers.IsValidPort((int)x.Port.Value),
            x => string.Format(Properties.Resources.GenericValidation_FieldOutOfRange_ErrorFormat), ValidationSeverity.Info);

        // The value getter returns Password1's value while IsPasswordSet is true, substituting ""
        // when that value is null; it returns null while IsPasswordSet is false. For example,
        // checked with no text yields "", and unchecked yields null.
        var passwordValidator = new DevicePasswordValidator(
            PasswordBlock.Password1,
            nameof(BaseProperty.Value),
            () => PasswordBlock.IsPasswordSet.ValueT == true ? PasswordBlock.Password1.ValueT ?? "" : null)
        {
            CyberSecuritySettings = Globals.CurrentCyberSecuritySettings,
        };
        // Sends the validator one change notification for each of the two properties its getter
        // reads: Password1 and IsPasswordSet.
        passwordValidator.HandlePropertyChanged(PasswordBlock.Password1, nameof(BaseProperty.Value));
        passwordValidator.HandlePropertyChanged(PasswordBlock.IsPasswordSet, nameof(BaseProperty.Value));
    }

    [TrackChanges(TrackChangesDetectionOptions.Equality)]
    public BaseProperty Host { get; }

    [TrackChanges(TrackChangesDetectionOptions.Equality)]
    public BaseProperty Port { get; }

    [TrackChanges(TrackChangesDetectionOptions.Equality)]
    public BaseProperty SecureConnection { get; }

    [TrackChanges(TrackChangesDetectionOptions.Equality)]
    public BaseProperty Username { get; }

    [TrackChanges(TrackChangesDetectionOptions.Equality)]
    public PasswordBlockProperty PasswordBlock { get; }

    /// <summary>
    /// Load values into this page from device bulk data.
    /// </summary>
    public override void Load()
    {
        // For a hidden page, the properties keep their current values.
        if (!NavBarItem.IsVisible)
            return;

        // Load values from bulk data object
        DeviceBulkData data = this._parent.BulkData;

        Host.Reset(data.Host);
        Port.Reset(data.Port);
        SecureConnection.Reset(data.SecureConnection);
        Username.Reset(data.Username);
        // The password block is always reset with false and never loaded from the bulk data.
        PasswordBlock.Reset(false);

        // Runs after all the Reset calls, so the loaded values form the page's baseline before
        // UpdateState.
        ResetChanges();
        UpdateState();
    }

    /// <summary>
    /// Save changes made on this page to the device bulk data source.
    /// </summary>
    public override void Save()
    {
        // For a hidden page, nothing reaches SaveBulkData. Otherwise, a field that was not changed
        // leaves its SaveBulkData member untouched. The password is the exception: it is copied
        // whenever IsPasswordSet is true, whether or not it changed.
        if (!NavBarItem.IsVisible)
            return;

        // Store changed values into bulk data object
        if (SecureConnection.IsChanged)
            this._parent.SaveBulkData.SecureConnection = (bool?)SecureConnection.Value;
        // The boxed int in Value is unboxed through the int? cast.
        if (Port.IsChanged)
            this._parent.SaveBulkData.Port = (int?)Port.Value;
        if (Username.IsChanged)
            this._parent.SaveBulkData.Username = (string)Username.Value;

        // Save password if set
        if (Equals(((BaseProperty)PasswordBlock.IsPasswordSet).Value, true))
            this._parent.SaveBulkData.Password = (string)((BaseProperty)PasswordBlock.Password1).Value;
    }

    /// <summary>
    /// Supplies BulkData to Load and SaveBulkData to Save.
    /// </summary>
    private readonly DeviceViewModel _parent;
}

/*
 * Edits the devices selected in the discovery grid. Each field is an aggregated property that
 * reads its shown value from every selected DeviceGridItem and saves edits back to them. A change
 * of selection, Cancel and Apply each end in Refresh, which re-reads all properties from Items,
 * rebuilds the port options and updates state. Change events from each aggregated property are
 * passed on as change notifications for the matching plain property that the view binds to.
 * Model-driven behaviour, such as capability flags and port options, applies only when exactly one
 * device is selected. With several devices selected, Apply asks for confirmation before it saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.AggregatedProperties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.DeviceParameters
{
    public class DeviceParametersViewModel : DeviceAutoDiscoveryPageViewModel
    {
        public DeviceParametersViewModel( DeviceAutoDiscoveryViewModel parentViewModel ) : base( parentViewModel )
        {
            // When the grid selection changes, the handler replaces the contents of Items and
            // refreshes every field.
            parentViewModel.FoundDevicesGridViewModel.SelectedItemsChanged += DevicesGridViewModel_SelectedItemsChanged;

            this.IsDefault = true;

            // Items must exist before the commands, the derived flags and the closing Refresh use
            // it.
            this.Items = new List<DeviceGridItem>();

            this.RegisterProperty( ( DeviceParametersViewModel x ) => this.IsMultiple, false );

            // Each command's CanExecute predicate depends on the Items count or on pending
            // changes, so its enabled state follows the selection.
            this.ApplyCommand = new HardCommand( this.ExecuteApplyCommand, this.CanExecuteApplyCommand );
            this.CancelCommand = new HardCommand( this.ExecuteCancelCommand, this.CanExecuteCancelCommand );
            this.ChangeModelCommand = new HardCommand( this.ExecuteChangeModelCommand, this.CanExecuteChangeModelCommand );
            this.ChangeServerCommand = new HardCommand( this.ExecuteChangeServerCommand, this.CanExecuteChangeServerCommand );

            this.AggregatedProperties.Add(
                this.DeviceNameProperty = new SimpleAggregatedProperty<string>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.DeviceTitle, false ), null )
                {
                    DisplayName = Properties.Resources.DeviceTitle_DisplayName
                } );
            // The model is shown by title through GetModelDisplayTitle, where id 0 shows as none,
            // and the image selector always returns null.
            this.AggregatedProperties.Add(
                this.ModelProperty = new ImageTextAggregatedProperty<int>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.ModelId, false ),
                        GetModelDisplayTitle,
                        x => null,
                        DraftRecordNewValue.None )
                {
                    DisplayName = Properties.Resources.ModelTitle_DisplayName
                } );
            // The server property gets its title from GetServerTitle, with 0 shown as none, and no
            // image selector is passed.
            this.AggregatedProperties.Add(
                this.ServerProperty = new ImageTextAggregatedProperty<int>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.ServerId, false ),
                        GetServerTitle,
                        null,
                        DraftRecordNewValue.None )
                {
                    DisplayName = Properties.Resources.ServerTitle_DisplayName
                } );
            this.AggregatedProperties.Add(
                this.HostProperty = new SimpleAggregatedProperty<string>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.Host, false ), null )
                {
                    DisplayName = Properties.Resources.HostTitle_DisplayName
                } );
            // Port input goes through ConvertToInt, so text such as "8080" is stored as 8080 and
            // unparsable text as 0.
            this.AggregatedProperties.Add(
                this.PortProperty = new ConvertedAggregatedProperty(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.Port, false ),
                        x => ConvertToInt( x ) )
                {
                    DisplayName = Properties.Resources.PortTitle_DisplayName
                }
            );
            this.AggregatedProperties.Add(
                this.SecureProperty = new SimpleAggregatedProperty<bool?>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.Secure, false ),
                        null )
                {
                    DisplayName =
                        Properties.Resources.DeviceParametersViewModel_SecureConnection_DisplayName
                } );
            this.AggregatedProperties.Add(
                this.UsernameProperty = new SimpleAggregatedProperty<string>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.Username, false ), null )
                {
                    DisplayName = Properties.Resources.UsernameTitle_DisplayName
                } );
            this.AggregatedProperties.Add(
                this.PasswordProperty = new SimpleAggregatedProperty<string>(
                        PropertyWrapperFactory.CreatePropertyWrapper( ( DeviceGridItem x ) => x.Password, false ), null )
                {
                    DisplayName = Properties.Resources.PasswordTitle_DisplayName
                } );

            this.DeviceNameProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.DeviceName) );
            // A model change can change the capability flags and the port list, so those
            // notifications and the port rebuild follow it.
            this.ModelProperty.PropertyChanged += ( o, e ) =>
                                                  {
                                                      this.OnPropertyChanged( nameof(this.ModelName) );
                                                      this.OnPropertyChanged( nameof(this.ModelImage) );
                                                      this.OnPropertyChanged( nameof(this.AreNetworkSettingsEnabled) );
                                                      this.OnPropertyChanged( nameof(this.IsServerSelectionEnabled) );
                                                      this.RefreshPortOptions();
                                                  };
            this.ServerProperty.PropertyChanged += ( o, e ) =>
                                                   {
                                                       this.OnPropertyChanged( nameof(this.ServerName) );
                                                       this.OnPropertyChanged( nameof(this.ServerImage) );
                                                   };
            this.HostProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.Host) );
            this.PortProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.Port) );
            this.SecureProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.Secure) );
            this.UsernameProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.Username) );
            this.PasswordProperty.PropertyChanged += ( o, e ) => this.OnPropertyChanged( nameof(this.Password) );

            // The password is validated against the current cybersecurity settings whenever
            // Password raises a change.
            new DevicePasswordValidator( this, nameof(this.Password), ( ) => this.Password )
            {
                CyberSecuritySettings = Globals.CurrentCyberSecuritySettings
            }.HandlePropertyChanged( this, nameof(this.Password) );

            // Items is still empty at this point, so every property reads from an empty list until
            // a selection arrives.
            this.Refresh();
        }

        public bool IsMultiple => this.Items.Count > 1;

        /// <summary>
        /// With one device and a non-zero model, the model's network capability decides. Otherwise
        /// the result is true only if every selected item is a network device, and false when
        /// nothing is selected. For example, two items where one is not a network device give
        /// false.
        /// </summary>
        public bool AreNetworkSettingsEnabled
        {
            get
            {
                DeviceModelWrapper deviceModel = this.GetSelectedDeviceModel();
                if ( deviceModel == null )
                {
                    if ( this.Items.Count > 0 )
                    {
                        return this.Items.All( x => x.IsNetworkDevice );
                    }

                    return false;
                }

                return deviceModel.Capabilities.HasFlag( DeviceModelCapabilities.SupportsNetworkConnection );
            }
        }

        /// <summary>
        /// With one device and a non-zero model, server choice is disabled for file-system models.
        /// Otherwise it is enabled unless any selected item is attached, and it is false when
        /// nothing is selected.
        /// </summary>
        public bool IsServerSelectionEnabled
        {
            get
            {
                DeviceModelWrapper deviceModel = this.GetSelectedDeviceModel();
                if ( deviceModel == null )
                {
                    if ( this.Items.Count > 0 )
                    {
                        return !this.Items.Any( x => x.IsAttachedDevice );
                    }

                    return false;
                }

                return !deviceModel.Capabilities.HasFlag( DeviceModelCapabilities.FileSystem );
            }
        }

        public string DeviceName
        {
            get => this.DeviceNameProperty.Value;
            [UsedImplicitly]
            set => this.DeviceNameProperty.Value = value;
        }

        public string ModelName => this.ModelProperty.Text;

        public Image ModelImage => this.ModelProperty.Image;

        public string ServerName => this.ServerProperty.Text;

        public Image ServerImage => this.ServerProperty.Image;

        public string Host
        {
            get => this.HostProperty.Value;
            [UsedImplicitly]
            set => this.HostProperty.Value = value;
        }

        /// <summary>
        /// Typed as object because the converted property holds the raw value, which ConvertToInt
        /// turns into an int.
        /// </summary>
        public object Port
        {
            get => this.PortProperty.Value;
            [UsedImplicitly]
            set => this.PortProperty.Value = value;
        }

        public bool? Secure
        {
            get => this.SecureProperty.Value;
            [UsedImplicitly]
            set => this.SecureProperty.Value = value;
        }

        public string Username
        {
            get => this.UsernameProperty.Value;
            [UsedImplicitly]
            set => this.UsernameProperty.Value = value;
        }

        public string Password
        {
            get => this.PasswordProperty.Value;
            [UsedImplicitly]
            set => this.PasswordProperty.Value = value;
        }

        /// <summary>
        /// Starts empty and is replaced, never mutated, by RefreshPortOptions, which always raises
        /// a change notification afterwards.
        /// </summary>
        internal IReadOnlyList<DevicePortOption> PortOptions { get; private set; } = Array.Empty<DevicePortOption>();

        public ICommand ChangeModelCommand { get; private set; }

        public ICommand ChangeServerCommand { get; private set; }

        public ICommand ApplyCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public SimpleAggregatedProperty<string> DeviceNameProperty { get; private set; }

        public ImageTextAggregatedProperty<int> ModelProperty { get; private set; }

        public ImageTextAggregatedProperty<int> ServerProperty { get; private set; }

        public SimpleAggregatedProperty<string> HostProperty { get; private set; }

        public ConvertedAggregatedProperty PortProperty { get; private set; }

        public SimpleAggregatedProperty<bool?> SecureProperty { get; private set; }

        public SimpleAggregatedProperty<string> UsernameProperty { get; private set; }

        public SimpleAggregatedProperty<string> PasswordProperty { get; private set; }

        /// <summary>
        /// This page always asks for the discovered-devices grid layout when several devices are
        /// shown.
        /// </summary>
        public override DeviceAutoDiscoveryGridViewType MultipleDeviceGridViewType
        {
            get
            {
                return DeviceAutoDiscoveryGridViewType.DiscoveredDevices;
            }
        }

        public List<DeviceGridItem> Items { get; private set; }

        /// <summary>
        /// Id 0 means no model. Any other id is looked up in the session's device model cache.
        /// </summary>
        private static string GetModelDisplayTitle( int modelId )
        {
            return modelId == 0
                ? Resources.None
                : CsObjectHelpers.GetDisplayTitle( Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>()[ modelId ] );
        }

        /// <summary>
        /// Id 0 means no server. Any other id is resolved through the session's cached servers.
        /// </summary>
        private static string GetServerTitle( int serverId )
        {
            return serverId == 0 ? Resources.None : CsObjectHelpers.GetDisplayTitle( Globals.CurrentSession.DataReader.GetCachedItem<Server>( serverId ) );
        }

        /// <summary>
        /// Null and unparsable input both give 0. A boxed 443 becomes "443" through ToString and
        /// then parses to 443, while "abc" gives 0.
        /// </summary>
        private static int ConvertToInt(object value)
        {
            if ( value != null && int.TryParse( value.ToString(), out int result ) )
            {
                return result;
            }

            return 0;
        }

        private bool CanExecuteChangeServerCommand()
        {
            // Server change works for any non-empty selection, since the chosen id is saved to
            // every item.
            return this.Items.Count > 0;
        }

        /// <summary>
        /// A Server holding only the current id is passed by reference as the initial choice, and
        /// the dialog may replace it.
        /// </summary>
        private void ExecuteChangeServerCommand()
        {
            IResource server = new Server
            {
                Id = this.ServerProperty.Value
            };

            bool ret = Common.Utils.SelectServerForDevice( ref server, true, false );
            // The field changes only when the dialog reports success, so a cancelled dialog leaves
            // the server as it was.
            if ( ret )
            {
                this.ServerProperty.Value = server.Id;
            }
        }

        private bool CanExecuteChangeModelCommand()
        {
            // Model choices come from a single device's Models list, so exactly one item is
            // required.
            return this.Items.Count == 1;
        }

        private void ExecuteChangeModelCommand()
        {
            // Single throws unless exactly one device is selected, which the command requires
            // before it is enabled.
            DeviceGridItem deviceGridItem = this.Items.Single();

            // The current model id is wrapped so the picker opens on it, and the picker may
            // replace the wrapper.
            var newCategorizedModel = new DeviceModelWrapper(this.ModelProperty.Value);
            bool result = Common.Utils.SelectCategorizedModel(deviceGridItem.Models, ref newCategorizedModel);
            if ( result )
            {
                // Derived values depend on the chosen model and the device item, not on
                // ModelProperty. Setting ModelProperty fires the model handler, which rebuilds the
                // port options.
                DeviceModelDerivedValues deviceModelDerivedValues = deviceGridItem.GetModelDerivedValues( newCategorizedModel );

                this.ModelProperty.Value = newCategorizedModel.Id;

                // The name is overwritten only when the model supplies an automatic title, so a
                // custom name otherwise survives.
                if ( deviceModelDerivedValues.AutomaticDeviceTitle != null )
                {
                    this.DeviceName = deviceModelDerivedValues.AutomaticDeviceTitle;
                }

                // Connection settings are replaced only when the discovery data has a matching
                // found model; otherwise the user's values stay.
                if ( deviceModelDerivedValues.FoundModel != null )
                {
                    this.Port = deviceModelDerivedValues.Port;
                    this.Secure = deviceModelDerivedValues.Secure;
                    this.Username = deviceModelDerivedValues.Username;
                    this.Password = deviceModelDerivedValues.Password;
                }
            }
        }

        private bool CanExecuteCancelCommand()
        {
            return true;
        }

        private void ExecuteCancelCommand()
        {
            this.Refresh();
        }

        /// <summary>
        /// Apply needs at least one pending change and a non-empty selection.
        /// </summary>
        private bool CanExecuteApplyCommand()
        {
            return this.AggregatedProperties.Any( x => x.IsChanged ) && this.Items.Any();
        }

        private void ExecuteApplyCommand()
        {
            List<IAggregatedProperty> updatedProperties = this.AggregatedProperties.Where(x => x.IsChanged).ToList();

            // With several items, the dialog lists the changed field names and the item count, and
            // any result other than OK abandons the save.
            if ( this.IsMultiple )
            {
                string caption = string.Format(Resources.DeviceParametersViewModel_Apply_Message_Format, this.Items.Count);
                IEnumerable<string> valueNames = updatedProperties.Select(x => x.DisplayName);

                if ( Common.Utils.ShowMultipleEditConfirmationDialog( caption, valueNames, "{7AE98A31-E56C-42D3-9A4C-22C4C09AC862}" ) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }

            // Saving the model may reset dependent values on an item, so the model goes first and
            // the subordinate fields are re-added after it. A subordinate is re-added whenever
            // IsValue is true, even if it did not change, and it is dropped otherwise. For
            // example, a changed model and host give the order Model, Host, then each subordinate
            // whose IsValue is true.
            if ( updatedProperties.Contains( this.ModelProperty ) )
            {
                updatedProperties.Remove( this.ModelProperty );
                updatedProperties.Insert(0, this.ModelProperty);

                foreach ( IAggregatedProperty subordinate in new IAggregatedProperty[]{ this.DeviceNameProperty, this.PortProperty, this.SecureProperty, this.UsernameProperty, this.PasswordProperty } )
                {
                    updatedProperties.Remove(subordinate);
                    if ( subordinate.IsValue )
                    {
                        updatedProperties.Add( subordinate );
                    }
                }
            }

            // List-changed events on devices and channels are suspended during the batch, so the
            // grids do not react to every single save, and they resume when the using blocks end.
            using ( this.ParentViewModel.FoundDevices.SuspendListChangedEvents(true) )
            using ( this.ParentViewModel.FoundChannels.SuspendListChangedEvents( true ) )
            {
                foreach ( DeviceGridItem item in this.Items )
                {
                    foreach ( IAggregatedProperty x in updatedProperties )
                    {
                        // Attached devices keep their network settings, so host, port, secure,
                        // username and password are skipped for them, while name, model and server
                        // are still saved.
                        if ( item.IsAttachedDevice && 
                             ( x == this.HostProperty || x == this.PortProperty || x == this.SecureProperty || x == this.UsernameProperty || x == this.PasswordProperty ) )
                        {
                            continue;
                        }

                        x.Save( item );
                        item.RaisePropertyChanged();
                    }
                }
            }

            // Re-reads the fields from the items so the panel shows what was actually stored.
            this.Refresh();
        }

        /// <summary>
        /// The list is refilled in place, so the same Items instance stays in use, and only when
        /// the selection really differs.
        /// </summary>
        private void DevicesGridViewModel_SelectedItemsChanged(object sender, EventArgs e)
        {
            List<DeviceGridItem> newItems = this.ParentViewModel.FoundDevicesGridViewModel.GetSelectedItems().ToList();

            if ( CollectionHelpers.ContainSameElements(newItems, this.Items) )
            {
                return;
            }

            this.Items.Clear();
            this.Items.AddRange( newItems );

            this.OnPropertyChanged(nameof(this.Items));

            this.Refresh();
        }

        private void Refresh()
        {
            // Null entries in AggregatedProperties are skipped.
            foreach ( IAggregatedProperty property in this.AggregatedProperties )
            {
                property?.Read( this.Items );
            }

            // Port options depend on the model that was just read, so they are rebuilt after the
            // properties.
            this.RefreshPortOptions();

            this.UpdateState();
        }
            
        /// <summary>
        /// Plain and secure ports are merged, and duplicates with the same port and secure flag
        /// collapse to one entry. The result is sorted by port, with the non-secure entry first.
        /// For example, Ports {80, 443, 80} and SecurePorts {443} give (80, plain), (443, plain),
        /// (443, secure). Null port lists count as empty.
        /// </summary>
        private void RefreshPortOptions()
        {
            NetworkDevicesSearchDeviceModel foundModel = this.GetSelectedFoundModel();
            if ( foundModel == null )
            {
                this.PortOptions = Array.Empty<DevicePortOption>();
            }
            else
            {
                IEnumerable<int> basisPorts = foundModel.Ports ?? Enumerable.Empty<int>();
                IEnumerable<int> securePorts = foundModel.SecurePorts ?? Enumerable.Empty<int>();
                this.PortOptions = basisPorts.Select(x => new DevicePortOption(x, false))
                                                .Concat(securePorts.Select(x => new DevicePortOption(x, true)))
                                                .GroupBy(x => new
                                                             {
                                                                     x.Port,
                                                                     x.Secure
                                                                 })
                                                .Select(x => x.First())
                                                .OrderBy(x => x.Port)
                                                .ThenBy(x => x.Secure)
                                                .ToArray();
            }

            this.OnPropertyChanged(nameof(this.PortOptions));
        }

        /// <summary>
        /// Items[0] is safe here because GetSelectedDeviceModel returns null unless exactly one
        /// item is selected. The match is the discovery model whose Driver equals the model's
        /// DriverData, or null if there is none.
        /// </summary>
        private NetworkDevicesSearchDeviceModel GetSelectedFoundModel()
        {
            DeviceModelWrapper deviceModel = this.GetSelectedDeviceModel();
            if ( deviceModel == null )
            {
                return null;
            }
            
            return this.Items[0].NetworkDevicesSearchDevice.Models.FirstOrDefault( x => x.Driver == deviceModel.DriverData );

        }

        /// <summary>
        /// Returns null for an empty or multiple selection and for model id 0, so callers fall back
        /// to per-item checks.
        /// </summary>
        private DeviceModelWrapper GetSelectedDeviceModel()
        {
            if ( this.Items.Count != 1 || this.ModelProperty.Value == 0 )
            {
                return null;
            }

            return Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>()[ this.ModelProperty.Value ];
        }
    }
}

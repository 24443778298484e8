/*
 * Edits a web-page channel. Load reads its browser settings from the channel's configuration data
 * into change-tracked properties, and the title and icon through the base page. The settings go
 * back through IConfigurationMapUpdater.Update as a new WebPageConfiguration. Save writes only the
 * title and icon, and only when they changed here.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.WebPage
{
    /// <summary>
    /// Page of a web-page channel: its title and icon (as on a details page), the address of the
    /// page and what the embedded browser may do. The browser settings are kept in the channel's
    /// configuration data under DeviceModelFeature.ChannelWebPage.
    /// </summary>
    public class WebPageDetailViewModel : ResourceDetailPageViewModel, IConfigurationMapUpdater
    {
        private string _address;
        private bool _lockDomain;
        private bool _ignoreCertificates;
        private bool _allowDownloads;
        private bool _allowUploads;
        private bool _allowAlertPopups;
        private bool _allowUrlPopups;
        private bool _showInSeparateTab;
        private bool _hideInMonitor;

        public WebPageDetailViewModel()
            : base(true)
        {
            // Null, empty and all-space addresses fail. The text is checked untrimmed, so "  a.b
            // " passes and is stored as "a.b" by Update.
            AddValidationRule(() => Address, () => this, x => !string.IsNullOrWhiteSpace(x.Address),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool LockDomain
        {
            get => _lockDomain;
            set => SetField(ref _lockDomain, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IgnoreCertificates
        {
            get => _ignoreCertificates;
            set => SetField(ref _ignoreCertificates, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool AllowDownloads
        {
            get => _allowDownloads;
            set => SetField(ref _allowDownloads, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool AllowUploads
        {
            get => _allowUploads;
            set => SetField(ref _allowUploads, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool AllowAlertPopups
        {
            get => _allowAlertPopups;
            set => SetField(ref _allowAlertPopups, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool AllowUrlPopups
        {
            get => _allowUrlPopups;
            set => SetField(ref _allowUrlPopups, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool ShowInSeparateTab
        {
            get => _showInSeparateTab;
            set => SetField(ref _showInSeparateTab, value);
        }

        /// <summary>
        /// Forced off by the view while <see cref="ShowInSeparateTab"/> is on.
        /// </summary>
        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool HideInMonitor
        {
            get => _hideInMonitor;
            set => SetField(ref _hideInMonitor, value);
        }

        /// <summary>
        /// The whole entry under the ChannelWebPage key is replaced by an object built from the
        /// current properties. Other keys in the map are left as they are.
        /// </summary>
        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            // A null Address stays null through the trim. Every flag is copied as it stands,
            // including a HideInMonitor set after loading.
            configuration[DeviceModelFeature.ChannelWebPage] = new WebPageConfiguration
            {
                Address = Address?.Trim(),
                LockDomain = LockDomain,
                IgnoreCertificateErrors = IgnoreCertificates,
                AllowDownloads = AllowDownloads,
                AllowUploads = AllowUploads,
                AllowAlertPopups = AllowAlertPopups,
                AllowUrlPopups = AllowUrlPopups,
                ShowInSeparateTab = ShowInSeparateTab,
                HideInMonitor = HideInMonitor
            };
        }

        /// <summary>
        /// The channel's details page edits the same title and icon, so they are written from here
        /// only when they were changed on this page; otherwise the values loaded here could undo an
        /// edit made there.
        /// </summary>
        protected override void Save(IResource resource, UpdateRequest request)
        {
            // The browser settings travel through Update, not through this method. With neither
            // property changed, this page writes nothing to the resource here.
            if (IsPropertyChanged(nameof(Title)) || IsPropertyChanged(nameof(IconId)))
            {
                base.Save(resource, request);
            }
        }

        protected override void Load(IResource resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;
            // A null result is handled by the null-conditional reads below. In that case Address
            // loads as null and every flag as false.
            var configuration = ConfigSerializer.Default.GetElement<WebPageConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelWebPage);
            Address = configuration?.Address;
            LockDomain = configuration?.LockDomain ?? false;
            IgnoreCertificates = configuration?.IgnoreCertificateErrors ?? false;
            AllowDownloads = configuration?.AllowDownloads ?? false;
            AllowUploads = configuration?.AllowUploads ?? false;
            AllowAlertPopups = configuration?.AllowAlertPopups ?? false;
            AllowUrlPopups = configuration?.AllowUrlPopups ?? false;
            ShowInSeparateTab = configuration?.ShowInSeparateTab ?? false;
            // This must follow the ShowInSeparateTab assignment, because it reads the property
            // just loaded. For example, a stored pair of ShowInSeparateTab true and HideInMonitor
            // true loads as true and false. With ShowInSeparateTab false, the stored HideInMonitor
            // is kept.
            HideInMonitor = !ShowInSeparateTab && (configuration?.HideInMonitor ?? false);
            // Title and icon; the caller resets the changes after this.
            base.Load(resource, response);
        }
    }
}

/*
 * Builds the storage dialog's model: one navigation group holding three items for directories,
 * duration quota and retention quota, each paired with a page view model. Each page is registered
 * as a sub-model keyed by its item's StoragePageType value. The connection, server, directory list
 * and resource context are exposed as read-only properties, and the directories page receives this
 * instance itself. StoragesChanged announces storage changes, and the constructor raises it once,
 * as its last step.
 */
using Garvanex.Controls.NavBar;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Views;
using GarvanexServer = CentralServer;
using System;
using System.Collections.Generic;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    public class StorageViewModel : MultiPageViewModel
    {
        public StorageViewModel(GarvanexConnection connection,
                                ResourceContext resourceContext,
                                GarvanexServer.Server server,
                                IList<StorageDirectoryData> directories)
        {
            Connection = connection;
            Server = server;
            Directories = directories;

            this.Groups.Add(new NavBarGroup
                                {
                                    ImageType = ImageType.Storage,
                                    Text = Properties.Resources.StorageDialogViewModel_Text
                                });
            // Only the directories item has its notification marker switched on.
            this.Items.Add(new NavBarItem
                               {
                                   Text = Properties.Resources.DirectoriesPageViewModel_Text,
                                   ImageType = ImageType.Directory,
                                   Group = this.Groups[0],
                                   Value = (int) StoragePageType.Paths,
                                   IsNotificationVisible = true
                               });
            // Each page takes its item by index, so an item must be added before its page;
            // reordering these steps would pair a page with the wrong entry.
            this.Pages.Add(new DirectoriesPageViewModel(this) { NavBarItem = this.Items[0] });
            this.Items.Add(new NavBarItem
                               {
                                   Text = Properties.Resources.DurationQuotaPageViewModel_DurationQuotaPageViewModel_Text,
                                   ImageType = ImageType.Duration,
                                   Group = this.Groups[0],
                                   Value = (int) StoragePageType.DurationQuota
                               });
            this.Pages.Add(new DurationQuotaPageViewModel(server) { NavBarItem = this.Items[1] });
            this.Items.Add(new NavBarItem
                               {
                                   Text = Properties.Resources.RetentionPageViewModel_Text,
                                   ImageType = ImageType.Retention,
                                   Group = this.Groups[0],
                                   Value = (int) StoragePageType.RetentionQuota
                               });
            this.Pages.Add(new RetentionQuotaPageViewModel(server) { NavBarItem = this.Items[2] });

            // Each key is the enum value's integer as text, for example the string form of
            // (int)StoragePageType.Paths for the directories page.
            foreach (var page in this.Pages)
                this.RegisterSubModel(page.NavBarItem.Value.ToString(), page);

            ResourceContext = resourceContext;

            // This runs after every property is assigned, so a handler sees the full state; only
            // handlers attached during construction receive this first call.
            this.RaiseStoragesChanged();
        }

        public GarvanexConnection Connection { get; }

        public IList<StorageDirectoryData> Directories { get; }

        public ResourceContext ResourceContext { get; }

        public GarvanexServer.Server Server { get; }

        /// <summary>
        /// Public entry point for other code to announce storage changes, while OnStoragesChanged
        /// stays overridable for derived classes.
        /// </summary>
        public void RaiseStoragesChanged()
        {
            this.OnStoragesChanged();
        }

        public event EventHandler StoragesChanged;

        protected virtual void OnStoragesChanged()
        {
            // The null-conditional call does nothing when no handler is subscribed.
            this.StoragesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

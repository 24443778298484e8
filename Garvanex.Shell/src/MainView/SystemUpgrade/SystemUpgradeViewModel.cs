/*
 * Builds the system upgrade section's navigation and keeps its upgrade task grid current. The
 * constructor adds one group and a navigation item with a page for each screen. The upgrade and
 * hotfix task pages are added only for a Standard license, and the file locations page is always
 * last. RefreshData asks the central server for packages, server data and installation status,
 * then merges the status into UpgradeTasks. A counter merges overlapping refresh calls into
 * follow-up passes. Any property change on a page makes the view model update its state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls.NavBar;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    public class SystemUpgradeViewModel : MultiPageViewModel
    {
        /// <summary>
        /// The token from this source is passed to every asynchronous request made in RefreshData.
        /// </summary>
        private readonly CancellationTokenSource _source = new CancellationTokenSource();

        /// <summary>
        /// Gets a dictionary of built-in packages keyed by type.
        /// </summary>
        public Dictionary<InstallationPackages, InstallationPackageData> InstallationPackages { get; private set; } =
            new Dictionary<InstallationPackages, InstallationPackageData>();

        /// <summary>
        /// Gets a binding list of all upgrade tasks.
        /// </summary>
        public BindingList<UpgradeTaskGridItem> UpgradeTasks { get; } = new BindingList<UpgradeTaskGridItem>();

        /// <summary>
        /// Initializes a new <see cref="SystemUpgradeViewModel"/> instance.
        /// </summary>
        public SystemUpgradeViewModel()
        {
            // Only one group is created, so every item below uses Groups[0].
            Groups.Add(
                new NavBarGroup
                {
                    ImageType = ImageType.Unity, Text = Resources.UpgradeSettingsViewModel_Caption
                });

            // valueBase is both the item's Value and its index in Items, so the two must stay
            // equal for the Items[valueBase] lookups. With a Standard license, upgrade is 0,
            // hotfix is 1 and file locations is 2; otherwise file locations is 0.
            var valueBase = 0;

            if (Globals.CurrentSession.License.Type == LicenseTypes.Standard)
            {
                Items.Add(
                    new NavBarItem
                    {
                        Text = Resources.UpgradeSettingsViewModel_UpgradeSettingsViewModel_UpgradeTasks,
                        ImageType = ImageType.Unity,
                        Group = Groups[0],
                        Value = valueBase
                    });
                Pages.Add(new UpgradeTasksPageViewModel(this, UpgradeType.Upgrade)
                {
                    NavBarItem = Items[valueBase]
                });
                valueBase++;

                Items.Add(
                    new NavBarItem
                    {
                        Text = Resources.UpgradeSettingsViewModel_UpgradeSettingsViewModel_HotFixTasks,
                        ImageType = ImageType.Command,
                        Group = Groups[0],
                        Value = valueBase
                    });
                Pages.Add(new UpgradeTasksPageViewModel(this, UpgradeType.HotFix)
                {
                    NavBarItem = Items[valueBase]
                });
                valueBase++;
            }

            Items.Add(
                new NavBarItem
                {
                    Text = Resources.UpgradeSettingsPageViewModel_Text,
                    ImageType = ImageType.Cascades,
                    Group = Groups[0],
                    Value = valueBase
                });
            // The page is kept in a property because CheckFilePackages validates it later.
            FileLocationsPageViewModel = BaseFileLocationsPageViewModel.CreateViewModel(isUpgradeTemplate: true);
            FileLocationsPageViewModel.NavBarItem = Items[valueBase];
            Pages.Add(FileLocationsPageViewModel);

            // Subscribing after all pages exist means every page, including file locations,
            // triggers UpdateState.
            foreach (var pageViewModel in Pages)
            {
                pageViewModel.PropertyChanged += pageViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Gets if currently refreshing data.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool IsRefreshingData => this.RefreshCount > 0;

        /// <summary>
        /// Gets the refresh count.
        /// </summary>
        public int RefreshCount { get; private set; }

        /// <summary>
        /// Gets a view model for the file locations page.
        /// </summary>
        public BaseFileLocationsPageViewModel FileLocationsPageViewModel { get; }

        /// <summary>
        /// Check that the file packages are valid before calling the upgrade process.
        /// </summary>
        public void CheckFilePackages()
        {
            FileLocationsPageViewModel.Validate();
            // If the package page is valid, the method returns without any warning or validation
            // of its own.
            if (FileLocationsPageViewModel.EnsureIsValid())
            {
                return;
            }

            // After the warning, this view model validates itself and raises its validation error.
            DialogUtils.ShowWarning("Upgrade packages are misconfigured.");
            this.Validate();
            this.RaiseValidationError();
        }

        /// <summary>
        /// Refresh the available upgrades.
        /// </summary>
        public async void RefreshData()
        {
            // Only the call that raises the count to 1 runs the loop; later calls just raise it
            // and return. For example, call A sets 1 and runs, then B and C raise it to 3. The
            // finally block drops it to 1, so one more pass runs, then it drops to 0 and the loop
            // ends.
            ++RefreshCount;
            if (RefreshCount > 1)
            {
                return;
            }

            var cancellationToken = _source.Token;
            // Repeats while calls arrived during the last pass. The finally block lowers the
            // count, so even the early continue on a null status passes through it before the loop
            // test.
            while (RefreshCount > 0)
            {
                try
                {
                    // All three requests start before any await, so they run at the same time. If
                    // any of them fails, WhenAll throws and the pass ends in the catch block.
                    var packagesTask = Globals.CurrentSession.DataManager.DoAsync(x => x.GetInstallationPackages(), cancellationToken);
                    var dataTask = Globals.CurrentSession.DataReader.RefreshAsync(
                        new List<CentralServer.CSObjectTypes> { CentralServer.CSObjectTypes.Server, CentralServer.CSObjectTypes.RemoteConsoleServer },
                        cancellationToken);
                    var installationStatusTask = Globals.CurrentSession.DataManager.DoAsync(x => x.GetInstallationStatus(), cancellationToken);
                    await Task.WhenAll(packagesTask, dataTask, installationStatusTask);

                    // These tasks have already finished, so the awaits only read their results or
                    // rethrow their faults.
                    var packages = await packagesTask;
                    await dataTask;
                    var installationStatus = await installationStatusTask;

                    // Packages are stored before the null check, so they update even when no
                    // status comes back.
                    InstallationPackages = packages;

                    if (installationStatus == null)
                    {
                        UpgradeTasks.Clear();
                        continue;
                    }

                    var newItems = new List<UpgradeTaskGridItem>();
                    var cache = Globals.CurrentSession.DataReader.Cache;
                    // Grid items are matched by Id, and ToDictionary throws on a duplicate Id.
                    var oldItems = UpgradeTasks.ToDictionary(x => x.Id);
                    foreach (var status in installationStatus.ServerStatuses)
                    {
                        // Existing items are reused. Servers missing from the new status are
                        // dropped, because only newItems is kept.
                        if (!oldItems.TryGetValue(status.ObjectId, out var gridItem))
                        {
                            gridItem = new UpgradeTaskGridItem(status.ObjectId);
                        }

                        // The result of the lookup is ignored, so if the server isn't cached,
                        // server keeps its default value.
                        cache.TryGetItem<CentralServer.Server>(status.ObjectId, out var server);
                        newItems.Add(gridItem);
                        gridItem.Update(status, server, InstallationPackages);
                        gridItem.InstallationTaskRequest = null;
                    }

                    // The grid is replaced with the merged items sorted by Title.
                    UpgradeTasks.Reset(newItems.OrderBy(x => x.Title));
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    // Any count above 1 means calls arrived during this pass, so it becomes 1 for
                    // exactly one more pass.
                    RefreshCount = (RefreshCount > 1) ? 1 : 0;
                    // Update runs after every pass, whether the pass succeeded, failed or ended
                    // early.
                    this.Update();
                }
            }
        }

        private void pageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateState();
        }
    }
}

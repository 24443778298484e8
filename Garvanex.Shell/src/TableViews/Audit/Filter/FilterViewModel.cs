/*
 * Builds the audit filter's multi-page editor from one nav-bar group with six items, each tied to
 * a page view-model. The pages share this object's AuditQuery through their Parent property.
 * ResetQueryCommand restores the query's defaults and reloads every page. UpdateFirstRecordTime
 * asks the server for the earliest record in the database and server chosen on the database page,
 * and caches the result for the period page. A CancellationTokenSource lets a new lookup or
 * closing the dialog cancel one that is pending. Loading shows or hides the servers and users
 * items.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Garvanex.Controls.NavBar;
using static Garvanex.Controls.UiGlobals;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    public class FilterViewModel : MultiPageViewModel
    {
        /// <summary>
        /// Token source of the lookup in progress. It is null when no lookup is running.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public FilterViewModel()
        {
            // Each item's Value matches its index in Items. That value becomes the page's
            // sub-model key ("0" to "5"), and Loading addresses items 2 and 3 by index, so adding
            // or reordering items must keep these aligned.
            Groups.Add(new NavBarGroup
            {
                ImageType = ImageType.Filter,
                Text = Resources.FilterViewModel_Filter,
            });
            Items.Add(new NavBarItem()
            {
                Text = Resources.FilterView_FilterSetPeriod_Text,
                ImageType = ImageType.Filter,
                Group = Groups[0],
                Value = 0
            });
            // The period page and database page are kept in properties because the first-record
            // lookup reads the database page and notifies the period page.
            Pages.Add(FilterPeriodPageViewModel = new FilterPeriodPageViewModel() { NavBarItem = Items[0], Parent = this });

            Items.Add(new NavBarItem
            {
                Text = Resources.FilterView_FilterSelectEvents_Text,
                ImageType = ImageType.Event_32x32,
                Group = Groups[0],
                Value = 1
            });
            Pages.Add(new FilterEventsPageViewModel { NavBarItem = Items[1], Parent = this });

            Items.Add(new NavBarItem
            {
                Text = Resources.FilterView_FilterSelectServers_Text,
                ImageType = ImageType.ServerType1,
                Group = Groups[0],
                Value = 2
            });
            Pages.Add(new FilterServersPageViewModel { NavBarItem = Items[2], Parent = this });

            Items.Add(new NavBarItem
            {
                Text = Resources.FilterView_FilterSelectUsers_Text,
                ImageType = ImageType.User,
                Group = Groups[0],
                Value = 3
            });
            Pages.Add(new FilterUsersPageViewModel() { NavBarItem = Items[3], Parent = this });

            Items.Add(new NavBarItem
            {
                Text = Resources.FilterView_FilterSelectResources_Text,
                ImageType = ImageType.FolderResource_32x32,
                Group = Groups[0],
                Value = 4
            });
            Pages.Add(new FilterResourcesPageViewModel { NavBarItem = Items[4], Parent = this });

            Items.Add(new NavBarItem
            {
                Text = Resources.FilterView_FilterSelectSource_Text,
                ImageType = ImageType.DatabaseConnection,
                Group = Groups[0],
                Value = 5
            });
            Pages.Add(FilterDatabasePageViewModel = new FilterDatabasePageViewModel() { NavBarItem = Items[5], Parent = this });

            foreach (var pageViewModel in Pages)
                RegisterSubModel(pageViewModel.NavBarItem.Value.ToString(), pageViewModel);

            ResetQueryCommand = new HardCommand(ExecuteResetQueryCommand);

            Loading += FilterViewModel_Loading;
        }
        public FilterDatabasePageViewModel FilterDatabasePageViewModel { get; }

        public FilterPeriodPageViewModel FilterPeriodPageViewModel { get; }

        public AuditQuery AuditQuery { get; set; }

        public ICommand ResetQueryCommand { get; }

        [NotifyPropertyChanged(false)]
        public DateTime? FirstEventDateTimeUtc { get; set; }

        public override bool Closing(bool result)
        {
            // Cancels a pending lookup when the dialog closes. The null check covers the case
            // where none is running.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
            return base.Closing(result);
        }

        public async void UpdateFirstRecordTime()
        {
            // Cancels any earlier lookup before starting a new one.
            _cancellationTokenSource?.Cancel();

            var cancellationTokenSource = new CancellationTokenSource();
            _cancellationTokenSource = cancellationTokenSource;

            // Clearing the value and notifying means the period page has no first-record time
            // while the lookup runs.
            FirstEventDateTimeUtc = null; // reset cached value
            FilterPeriodPageViewModel.RaisePropertyChanged(nameof(FilterPeriodPageViewModel.FirstEventDateTimeUtc));
            Update();

            try
            {
                // A null result, meaning no record was found or the lookup failed, is stored as
                // DateTime.MinValue. So null means pending and MinValue means no time is known.
                FirstEventDateTimeUtc = await GetFirstRecordTimeAsync(cancellationTokenSource.Token) ?? DateTime.MinValue;
            }
            catch
            {
                FirstEventDateTimeUtc = DateTime.MinValue;
            }
            finally
            {
                _cancellationTokenSource = null;
            }

            // Notifies the period page again once the lookup has settled.
            FilterPeriodPageViewModel.RaisePropertyChanged(nameof(FilterPeriodPageViewModel.FirstEventDateTimeUtc));
            Update();
        }

        private void ExecuteResetQueryCommand()
        {
            AuditQuery.Filter.Events.Clear();
            // Both dates become InvalidTime, which the period page's Load treats as open bounds.
            // Order resets to ascending, the source resets to the current database, and the server
            // id comes from the current session, or 0 when there is no session or server.
            AuditQuery.Filter.DateTo = AuditQuery.Filter.DateFrom = ConversionHelpers.InvalidTime.ToOADate();
            AuditQuery.Filter.Resources.Clear();
            AuditQuery.Filter.Servers.Clear();
            AuditQuery.Filter.Users.Clear();
            AuditQuery.Filter.OrderBy = AuditData.AuditRecordsOrder.TimeAsc;
            AuditQuery.Database = AuditData.SourceDatabase.Current;
            AuditQuery.ServerId = Globals.CurrentSession?.Server?.Id ?? 0;
            Load();
        }

        private async Task<DateTime?> GetFirstRecordTimeAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // Asks for a single record in ascending time order, so the only result is the
                // earliest one. The database and server come from the database page rather than
                // from AuditQuery.
                var query = new AuditQuery
                {
                    Database = FilterDatabasePageViewModel.Database,
                    ServerId = FilterDatabasePageViewModel.ServerId,
                    Filter = new AuditData.AuditRecordsFilter
                    {
                        RecordLimit = 1,
                        OrderBy = AuditData.AuditRecordsOrder.TimeAsc
                    }
                };

                var result = await query.GetAuditRecordsResultAsync(cancellationToken);

                // A null or empty record list gives null.
                var firstRecord = result.AuditRecords?.FirstOrDefault();

                return firstRecord?.Time;
            }
            catch
            {
                // Any failure, including cancellation, yields null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Runs on each load, so AuditQuery must be set by then. The servers item is visible only
        /// when the SC feature is present, and the users item only when the filter's classes
        /// include the user class.
        /// </summary>
        private void FilterViewModel_Loading(object sender, EventArgs e)
        {
            ((NavBarItem)Items[2]).IsVisible = Globals.Features.Contains(Feature.SC);
            ((NavBarItem)Items[3]).IsVisible = AuditQuery.Filter.Classes.Contains((int)AuditData.AuditObjectClass.User);
        }
    }
}

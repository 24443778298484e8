/*
 * Coordinates the cloud connector dialog's three pages: local server, connection and status. Each
 * page is tied to a nav bar item in one group and registered as a sub-model. On loading, the view
 * model fetches the cloud service URL asynchronously and exposes completion through LoadTask so
 * pages can await it. Apply saves only the connection page and, after a successful server update,
 * publishes the new address through CloudUrl. Closing cancels the shared token, and moving to the
 * status page starts its connection test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Garvanex.Controls.Controls;
using Garvanex.Controls.NavBar;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Views;
using CentralServer;
using System.Threading;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    /// <summary>
    ///     Cloud connector view model.
    /// </summary>
    public class CloudConnectorViewModel :MultiPageViewModel
    {
        private string _cloudUrl;
        /// <summary>
        /// Replaced at the start of every load. LoadTask called before loading returns the initial
        /// source's task, while later callers get the current load's task.
        /// </summary>
        private TaskCompletionSource<bool> _loadTaskCompletionSource  = new TaskCompletionSource<bool>();

        /// <summary>
        /// Cancelled only in Closing and exposed through CancellationToken for work that should
        /// stop when the dialog closes.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource  =new CancellationTokenSource();
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;


        public CloudConnectorViewModel()
        {
            Groups.Add(new NavBarGroup
            {
                ImageType = ImageType.CSClass,
                Text = Resources.CloudConnectorViewModel_Cloud_connector
            });

            // Items and Pages are added in matching order, so Items[i] belongs to the page at
            // index i, and the Values 0 to 2 repeat those indices.
            Items.Add(new NavBarItem
            {
                Text = Resources.CloudConnectorViewModel_Local_server,
                ImageType = ImageType.ServerType1,
                Group = Groups[0],
                Value = 0
            });

            Pages.Add(LocalServerSettingsPageViewModel = new LocalServerSettingsPageViewModel(this)
            {
                NavBarItem = Items[0]
            });


            Items.Add(new NavBarItem
            {
                Text = Resources.CloudConnectorViewModel_Connection,
                ImageType = ImageType.CSClass,
                Group = Groups[0],
                Value = 1
            });

            Pages.Add(ConnectionSettingsPageViewModel = new ConnectionSettingsPageViewModel(this)
            {
                NavBarItem = Items[1]
            });

            Items.Add(new NavBarItem
            {
                Text = "Status",
                ImageType = ImageType.agt_update,
                Group = Groups[0],
                Value = 2
            });

            Pages.Add(CloudStatusPageViewModel = new CloudStatusPageViewModel(this)
            {
                NavBarItem = Items[2]
            });

            RegisterSubModel(() => LocalServerSettingsPageViewModel);
            RegisterSubModel(() => ConnectionSettingsPageViewModel);
            RegisterSubModel(() => CloudStatusPageViewModel);
            
            PropertyChanged += CloudConnectorViewModel_PropertyChanged;
            Loading += OnLoading;
        }

        public override bool Closing(bool result)
        {
            // Returns true whatever result is passed in, after signalling cancellation.
            _cancellationTokenSource.Cancel();
            return true;
        }

        public LocalServerSettingsPageViewModel LocalServerSettingsPageViewModel { get; }

        public ConnectionSettingsPageViewModel ConnectionSettingsPageViewModel { get; }
        
        public CloudStatusPageViewModel CloudStatusPageViewModel { get; }

        [NotifyPropertyChanged(false)]
        public string CloudUrl
        {
            get => _cloudUrl;
            set => SetField(ref _cloudUrl, value);
        }

        public override bool Apply()
        {         
            UpdateRequest request = new UpdateRequest();
            // Only the connection page contributes; the local server and status pages add nothing
            // to the request.
            ConnectionSettingsPageViewModel.Save(request);

            // message that nothing is changed on apply causes issues 
            if (request.UpdateRequestObjects.Count == 0)
            {
                // An empty request counts as a successful apply, and the server is not called.
                return true;
            }

            // try to save the whole structure in a single command
            var reqs = new List<UpdateRequest> { request };

            // The apply fails if results are null, their count differs from the request count, or
            // any result is null or has a non-zero ErrorCode. Example: one request returning one
            // result with ErrorCode 0 succeeds.
            List<UpdateResult> results = Common.Utils.UpdateObjects(reqs);
            if (results == null)
            {
                return false;
            }

            if (results.Count != reqs.Count)
            {
                return false;
            }

            if (results.Any(updateResult => updateResult == null || updateResult.ErrorCode != 0))
            {
                return false;
            }

            // The server keeps the new address: the other pages show it from now on.
            CloudUrl = ConnectionSettingsPageViewModel.CloudUrl;
            return true;
        }

        public override void Cancel()
        {
        }

        

        public Task LoadTask()
        {
            return _loadTaskCompletionSource.Task;
        }

        private async void OnLoading(object sender, EventArgs e)
        {
            // The local copy lets this load complete its own source even if a later load has
            // already replaced the field.
            var loadTaskCompletionSource= new TaskCompletionSource<bool>();
            _loadTaskCompletionSource = loadTaskCompletionSource;

            
            string cloudUrl;
            try
            {
                // CancellationToken.None means closing the dialog does not cancel this fetch.
                cloudUrl = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetCloudServiceUrl(), CancellationToken.None);
            }
            catch (Exception ex)
            {
                // The pages await the load, so it completes here too; they then show no address.
                DialogUtils.ShowError(ex.Message);
                // Completing with false still releases any page awaiting LoadTask.
                loadTaskCompletionSource.TrySetResult(false);
                return;
            }
            // The fetched URL is used only while CloudUrl is still null, so a value already set,
            // for example by Apply, is kept.
            if (CloudUrl== null)
            {
                CloudUrl = cloudUrl;
            }
            
            loadTaskCompletionSource.TrySetResult(true);
        }

        private void CloudConnectorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to nav item changes but looks up the page by ActivePageIndex; each arrival on
            // the status page re-runs its connection test.
            if (e.PropertyName == nameof(ActiveItemIndex) && Pages[ActivePageIndex] == CloudStatusPageViewModel)
            {
                CloudStatusPageViewModel.TestCloudConnectionCommand.Execute(null);
            }
        }
    }
}

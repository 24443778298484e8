/*
 * Lists and deletes the watchlist entries of one section across several servers. MatchingListEntry
 * is one row with its own selection flag. The view model gets a section name and a read function,
 * usually ReadPeople, ReadVehicle or ReadContainer. Refresh picks the connected servers that have
 * a camera with that capability, runs the read function for each server off the calling thread,
 * and replaces Entries with the combined result. DeleteSelected sends one delete request per
 * selected entry, removes the confirmed ones and writes the counts to Message. Both commands are
 * disabled while IsLoading is set.
 */
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>One entry of a people / vehicle / container watchlist as the setup tab lists it.</summary>
    public class MatchingListEntry : ViewModelBase
    {
        private bool _IsSelected;

        public string ServerName { get; set; }
        public string MatchingListId { get; set; }
        public string Name { get; set; }
        public string ExpireDate { get; set; }

        public bool IsSelected
        {
            get => _IsSelected;
            set { _IsSelected = value; OnPropertyChanged(); }
        }
    }

    /// <summary>
    /// A watchlist tab of the watchlist setup (people, vehicle or container): reads the
    /// matching lists of the section from the AI servers whose cameras run the application,
    /// and deletes the chosen entries.
    /// </summary>
    public class MatchingListWatchlistViewModel : ViewModelBase
    {
        /// <summary>
        /// The section name does two jobs: it is matched case-insensitively against camera
        /// capabilities in Servers, and it names the section in the delete request.
        /// </summary>
        private readonly string _Section;
        /// <summary>
        /// This is called once per server inside Task.Run, so it runs off the thread that called
        /// Refresh.
        /// </summary>
        private readonly Func<string, IEnumerable<MatchingListEntry>> _Read;
        private ObservableCollection<MatchingListEntry> _Entries = new ObservableCollection<MatchingListEntry>();
        private bool _IsLoading;
        private string _Message;

        /// <param name="section">Matching-list section ("people", "vehicle", "container").</param>
        /// <param name="cameraSearchModel">The screen's camera tree (servers to read from).</param>
        /// <param name="read">Reads the entries of one server.</param>
        public MatchingListWatchlistViewModel(string section, CameraSearchViewModel cameraSearchModel, Func<string, IEnumerable<MatchingListEntry>> read)
        {
            _Section = section;
            _Read = read;
            CameraSearchModel = cameraSearchModel;
            // Disabling refresh while loading keeps a second read from starting on top of one
            // already in progress.
            RefreshCommand = new RelayCommand<object>(param => !IsLoading, async param => await Refresh());
            // Delete is enabled only when nothing is loading and at least one entry is ticked.
            DeleteCommand = new RelayCommand<object>(param => !IsLoading && Entries.Any(e => e.IsSelected), param => DeleteSelected());
        }

        public ICommand RefreshCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public CameraSearchViewModel CameraSearchModel { get; }

        public ObservableCollection<MatchingListEntry> Entries
        {
            get => _Entries;
            set { _Entries = value; OnPropertyChanged(); }
        }

        public bool IsLoading
        {
            get => _IsLoading;
            set { _IsLoading = value; OnPropertyChanged(); }
        }

        public string Message
        {
            get => _Message;
            set { _Message = value; OnPropertyChanged(); }
        }

        /// <summary>The AI servers whose cameras run the section's application.</summary>
        public List<string> Servers => CameraSearchModel?.Servers
            .Where(s => s.IsConnected && s.CameraInfo.Any(c => c.Capability.Any(a => a.Equals(_Section, StringComparison.OrdinalIgnoreCase))))
            .Select(s => s.ServerName)
            .ToList() ?? new List<string>();

        public async Task Refresh()
        {
            IsLoading = true;
            // The server list is taken before Task.Run, so the background work never reads
            // CameraSearchModel.
            var servers = Servers;
            var entries = await Task.Run(() =>
            {
                var result = new List<MatchingListEntry>();
                foreach (var server in servers)
                {
                    try
                    {
                        // The read functions return lazy sequences, so AddRange enumerates them
                        // inside the try. A failure while fetching or mapping is logged, that
                        // server is skipped, and the other servers' entries are still kept.
                        result.AddRange(_Read(server));
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                    }
                }
                return result;
            });
            // A new collection is assigned rather than filled in place, so PropertyChanged on
            // Entries makes the view rebind to it.
            Entries = new ObservableCollection<MatchingListEntry>(entries);
            IsLoading = false;
        }

        public void DeleteSelected()
        {
            int success = 0, failure = 0;
            // The selection is copied with ToList because Entries.Remove inside the loop would
            // otherwise change the collection being enumerated.
            foreach (var entry in Entries.Where(e => e.IsSelected).ToList())
            {
                var response = RequestApi.GetInstance().DeleteMatchingList(_Section, entry.MatchingListId, entry.ServerName);
                // Only a status of exactly "true" counts as deleted. A null response or status
                // body counts as a failure, and that entry stays in the list and stays selected.
                if (response?.StatusBody != null && "true".Equals(response.StatusBody.Status))
                {
                    success++;
                    Entries.Remove(entry);
                }
                else
                {
                    failure++;
                }
            }
            // Example: with three entries selected, two deleted and one failed, Message is the
            // success text for 2, a space, then the failure text for 1. With nothing selected,
            // Message is empty.
            Message = (success > 0 ? string.Format(Resources.DeleteItemsSuccessMessage, success) + " " : string.Empty)
                      + (failure > 0 ? string.Format(Resources.DeleteItemsFailureMessage, failure) : string.Empty);
        }

        /// <summary>Reads the people watchlist of a server.</summary>
        public static IEnumerable<MatchingListEntry> ReadPeople(string server)
        {
            // A null response or result body gives an empty sequence, so that server simply adds
            // no entries.
            var response = RequestApi.GetInstance().GetPeopleWatchlist(new GetMatchingRequests(), server);
            return (response?.ResultBody?.MatchingList ?? new List<Domain.Response.MatchingResponse.SectionPeopleGetResponseItem>())
                .Select(m => new MatchingListEntry { ServerName = server, MatchingListId = m.matchingListId, Name = m.MatchingListName, ExpireDate = m.ExpireDate });
        }

        /// <summary>Reads the vehicle watchlist of a server.</summary>
        public static IEnumerable<MatchingListEntry> ReadVehicle(string server)
        {
            var response = RequestApi.GetInstance().GetVehicleWatchlist(new GetMatchingRequests(), server);
            return (response?.ResultBody?.MatchingList ?? new List<Domain.Response.MatchingResponse.SectionVehicleGetResponseItem>())
                .Select(m => new MatchingListEntry { ServerName = server, MatchingListId = m.matchingListId, Name = m.MatchingListName, ExpireDate = m.ExpireDate });
        }

        /// <summary>Reads the container watchlist of a server.</summary>
        public static IEnumerable<MatchingListEntry> ReadContainer(string server)
        {
            var response = RequestApi.GetInstance().GetContainerWatchlist(new GetMatchingRequests(), server);
            return (response?.ResultBody?.MatchingList ?? new List<Domain.Response.MatchingResponse.SectionContainerResponseItem>())
                .Select(m => new MatchingListEntry { ServerName = server, MatchingListId = m.MatchingListId, Name = m.MatchingListName, ExpireDate = m.ExpireDate });
        }
    }
}

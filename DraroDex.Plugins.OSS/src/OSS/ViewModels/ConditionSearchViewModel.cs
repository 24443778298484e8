/*
 * Searches the face watchlist of one AI server and hands the chosen person to its owner.
 * SearchFaceRegistered reads the server's whole matching list on a worker thread through
 * ReadFaceRegistered and filters it here by name and category. FaceRegisteredSearchResult then
 * switches the result area and tells the owner to refresh its buttons. SearchFaceSync is a
 * separate read through ClientToSysnFace, with the same name filter, that passes every person
 * found to OnHandleSetWatchlistItem. The owner follows each step through events and supplies the
 * servers with InitializeMultiAIServers before any search.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Search in the face watchlist of one AI server: conditions (name, category), the persons
    /// found, and the one picked (OnHandleSetWatchlistItem).
    /// </summary>
    public class ConditionSearchViewModel : ViewModelBase
    {
        private ObservableCollection<string> _AIServers = new ObservableCollection<string>();
        private string _AIServerSelectedItem;
        private ObservableCollection<string> _CategoryList = new ObservableCollection<string>();
        private string _CategorySelectedItem;
        private string _FirstName;
        private string _LastName;
        private bool _IsLoadingDataFaceExport;
        private string _TotalResult;
        private ObservableCollection<FaceRegisteredItem> _FaceRegisteredList = new ObservableCollection<FaceRegisteredItem>();
        private bool _IsLoadingDataFaceRegistered;
        private bool _HasWatchlistResult;
        private bool _IsEditMode;
        private bool _IsShowTotalWatchlist;
        private bool _IsShowThreshold;
        /// <summary>
        /// The default note shows until a search finds someone.
        /// </summary>
        private bool _IsShowWatchlistDefault = true;
        private int _ZoomValue;

        public delegate void OnHandleButtonEventHandler();
        public delegate void OnHandleSetWatchlistItemEventHandler(FaceRegisteredItem faceRegisteredItem);

        /// <summary>Raised when a search starts, so the owner disables its buttons.</summary>
        public event OnHandleButtonEventHandler OnHandleDisableButton;

        /// <summary>Raised when a search ends or the selection changes.</summary>
        public event OnHandleButtonEventHandler OnHandleUpdateStatusButton;

        /// <summary>Raised when the conditions are shown, so the owner can title its popup.</summary>
        public event OnHandleButtonEventHandler OnHandleLoadBorderTitle;

        /// <summary>Raised when a person is picked from the results.</summary>
        public event OnHandleSetWatchlistItemEventHandler OnHandleSetWatchlistItem;

        public ConditionSearchViewModel()
        {
            // The search cannot run again while one is loading, so two reads never overlap through
            // this command. Selection accepts only FaceRegisteredItem parameters, so the cast in
            // its action never meets another type.
            SearchCommand = new RelayCommand<object>(param => !IsLoadingDataFaceRegistered, async param => await SearchFaceRegistered(param));
            ClearCommand = new RelayCommand<object>(param => true, param => ClearConditionSearch());
            SelectWatchlistItemCommand = new RelayCommand<object>(param => param is FaceRegisteredItem, param => SelectWatchlistItem((FaceRegisteredItem)param));
        }

        public ICommand SearchCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand SelectWatchlistItemCommand { get; set; }

        public ObservableCollection<string> AIServers
        {
            get => _AIServers;
            set { _AIServers = value; OnPropertyChanged(); }
        }

        public string AIServerSelectedItem
        {
            get => _AIServerSelectedItem;
            set { _AIServerSelectedItem = value; OnPropertyChanged(); }
        }

        public ObservableCollection<string> CategoryList
        {
            get => _CategoryList;
            set { _CategoryList = value; OnPropertyChanged(); }
        }

        public string CategorySelectedItem
        {
            get => _CategorySelectedItem;
            set { _CategorySelectedItem = value; OnPropertyChanged(); }
        }

        /// <summary>Part of the first name to look for.</summary>
        public string FirstName
        {
            get => _FirstName;
            set { _FirstName = value; OnPropertyChanged(); }
        }

        /// <summary>Part of the last name to look for.</summary>
        public string LastName
        {
            get => _LastName;
            set { _LastName = value; OnPropertyChanged(); }
        }

        /// <summary>True while the watchlist sync reads a server's watchlist.</summary>
        public bool IsLoadingDataFaceExport
        {
            get => _IsLoadingDataFaceExport;
            set { _IsLoadingDataFaceExport = value; OnPropertyChanged(); }
        }

        /// <summary>Result line of the last watchlist sync read.</summary>
        public string TotalResult
        {
            get => _TotalResult;
            set { _TotalResult = value; OnPropertyChanged(); }
        }

        /// <summary>Number of persons the server reported in the last watchlist sync read.</summary>
        public int _TotalResponseSysnFace;

        /// <summary>Cancels a watchlist sync read.</summary>
        public CancellationTokenSource CancelTokenSource { get; set; }

        /// <summary>API client of the server the watchlist sync reads from.</summary>
        public DefaultClientApi ClientToSysnFace { get; set; }

        public ObservableCollection<FaceRegisteredItem> FaceRegisteredList
        {
            get => _FaceRegisteredList;
            set { _FaceRegisteredList = value; OnPropertyChanged(); }
        }

        public bool IsLoadingDataFaceRegistered
        {
            get => _IsLoadingDataFaceRegistered;
            set { _IsLoadingDataFaceRegistered = value; OnPropertyChanged(); }
        }

        public bool HasWatchlistResult
        {
            get => _HasWatchlistResult;
            set { _HasWatchlistResult = value; OnPropertyChanged(); }
        }

        public bool IsEditMode
        {
            get => _IsEditMode;
            set { _IsEditMode = value; OnPropertyChanged(); }
        }

        public bool IsShowTotalWatchlist
        {
            get => _IsShowTotalWatchlist;
            set { _IsShowTotalWatchlist = value; OnPropertyChanged(); }
        }

        /// <summary>Whether the similarity threshold of the watchlist search is shown.</summary>
        public bool IsShowThreshold
        {
            get => _IsShowThreshold;
            set { _IsShowThreshold = value; OnPropertyChanged(); }
        }

        public bool IsShowWatchlistDefault
        {
            get => _IsShowWatchlistDefault;
            set { _IsShowWatchlistDefault = value; OnPropertyChanged(); }
        }

        /// <summary>Tile size of the result list.</summary>
        public int ZoomValue
        {
            get => _ZoomValue;
            set { _ZoomValue = value; OnPropertyChanged(); }
        }

        /// <summary>Offers the given AI servers; the first one is selected.</summary>
        public void InitializeMultiAIServers(List<string> servers)
        {
            // A null list becomes empty. The previous selection is kept while it is still offered;
            // otherwise the first server is chosen, or null when none is offered.
            AIServers = new ObservableCollection<string>(servers ?? new List<string>());
            if (string.IsNullOrEmpty(AIServerSelectedItem) || !AIServers.Contains(AIServerSelectedItem))
            {
                AIServerSelectedItem = AIServers.FirstOrDefault();
            }
            OnHandleLoadBorderTitle?.Invoke();
        }

        /// <summary>The servers a new registration can go to: the one selected, else all offered.</summary>
        public List<string> GetMultiAIServerForInformationWindow()
        {
            // With "A" selected the result is just "A"; with nothing selected it is every offered
            // server.
            return string.IsNullOrEmpty(AIServerSelectedItem) ? AIServers.ToList() : new List<string> { AIServerSelectedItem };
        }

        /// <summary>Searches the face watchlist of the selected server with the conditions set.</summary>
        public async Task SearchFaceRegistered(object param)
        {
            // Server and category are read before the await, so edits made while the read runs do
            // not change this search.
            var server = AIServerSelectedItem;
            var category = CategorySelectedItem;
            IsLoadingDataFaceRegistered = true;
            OnHandleDisableButton?.Invoke();
            // A null id reads the whole list, and filtering happens locally afterwards. A failed
            // read gives an empty list, which shows the empty-watchlist state.
            var items = await Task.Run(() => ReadFaceRegistered(server, null));
            items = FilterByName(items);
            if (!string.IsNullOrEmpty(category))
            {
                // The category must match exactly, including case; with no category every person
                // is kept.
                items = items.Where(i => category.Equals(i.Category)).ToList();
            }
            FaceRegisteredList = new ObservableCollection<FaceRegisteredItem>(items);
            IsLoadingDataFaceRegistered = false;
            // The loading flag is cleared before the result switch, so the owner's button update
            // sees the search as ended.
            FaceRegisteredSearchResult(FaceRegisteredList.Count > 0);
        }

        /// <summary>Shows the result area (or the empty-watchlist note) after a search.</summary>
        public void FaceRegisteredSearchResult(bool hasResult)
        {
            // Both result flags follow hasResult, and the default note takes the opposite value.
            HasWatchlistResult = hasResult;
            IsShowTotalWatchlist = hasResult;
            IsShowWatchlistDefault = !hasResult;
            OnHandleUpdateStatusButton?.Invoke();
        }

        /// <summary>Re-reads one person after it was registered or changed, and selects it.</summary>
        public void GetFaceRegisteredByMatchingId(string matchingListId)
        {
            // Runs on the caller's thread against the selected server. An id the server no longer
            // returns leaves the list untouched. The name and category conditions are not applied
            // to the re-read person.
            var found = ReadFaceRegistered(AIServerSelectedItem, matchingListId).FirstOrDefault();
            if (found == null)
            {
                return;
            }
            // The fresh object is marked before the loop but is not yet in the list, so the loop
            // clears only the old entries. It then replaces the entry with the same id or, for a
            // new person, is inserted first.
            found.IsSelected = true;
            var index = FaceRegisteredList.ToList().FindIndex(i => i.MatchingListId == matchingListId);
            foreach (var item in FaceRegisteredList)
            {
                item.IsSelected = false;
            }
            if (index >= 0)
            {
                FaceRegisteredList[index] = found;
            }
            else
            {
                FaceRegisteredList.Insert(0, found);
            }
            FaceRegisteredSearchResult(true);
        }

        /// <summary>
        /// Reads the whole face watchlist of a server for the watchlist sync, through
        /// ClientToSysnFace, keeping the persons that match the name conditions.
        /// </summary>
        public async Task<List<FaceRegisteredItem>> SearchFaceSync(string serverName, CancellationToken token)
        {
            // The client is captured once, so replacing ClientToSysnFace during the read does not
            // affect it. Without a client the result is empty.
            var client = ClientToSysnFace;
            IsLoadingDataFaceExport = true;
            var items = await Task.Run(() =>
            {
                var result = new List<FaceRegisteredItem>();
                if (client == null)
                {
                    return result;
                }
                // An empty condition list asks for the whole matching list.
                var request = new GetMatchingRequests { SrvId = "9999", SectionFace = new SectionFaceGetRequest { Cond = new List<SectionFaceItemGetRequest>() } };
                var url = client.GetInterfaceUrl("matchinglist/list", isProtected: true, isUsingExternal: false);
                var json = client.PostMethodWithBodyRequest(url, request.ToJson(), 20000);
                // No response, or a cancellation noticed after the post returns, gives an empty
                // list and leaves the count unchanged.
                if (string.IsNullOrEmpty(json) || token.IsCancellationRequested)
                {
                    return result;
                }
                var response = JsonConvert.DeserializeObject<SectionFaceGetResponse>(json);
                var list = response?.ResultBody?.MatchingList ?? new List<SectionFaceGetResponseItem>();
                // The count comes from ResultCount when it parses ("120" gives 120) and otherwise
                // from the number of entries. It is taken before the name filter, so it is the
                // server's total.
                _TotalResponseSysnFace = int.TryParse(response?.ResultBody?.ResultCount, out var count) ? count : list.Count;
                result.AddRange(list.Select(i => ToFaceRegisteredItem(i, serverName)));
                return result;
            }, token);
            // If the token was already cancelled when Task.Run was called, the await throws, and
            // neither this line nor the filter runs.
            IsLoadingDataFaceExport = false;
            // Name conditions apply to the sync read as well, and the persons are passed on one by
            // one in server order.
            var found = FilterByName(items);
            // The copy screen lists each face found as it is handed on.
            foreach (var item in found)
            {
                OnHandleSetWatchlistItem?.Invoke(item);
            }
            return found;
        }

        private List<FaceRegisteredItem> FilterByName(List<FaceRegisteredItem> items)
        {
            // Conditions are trimmed and match anywhere in the name, ignoring case: "  an "
            // matches "Daniel". An empty condition passes every person. A missing name counts as
            // empty, so it passes only an empty condition.
            var first = FirstName?.Trim();
            var last = LastName?.Trim();
            return items.Where(i => (string.IsNullOrEmpty(first) || (i.FirstName ?? string.Empty).IndexOf(first, StringComparison.OrdinalIgnoreCase) >= 0)
                                    && (string.IsNullOrEmpty(last) || (i.LastName ?? string.Empty).IndexOf(last, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }

        public void ClearConditionSearch()
        {
            // Only the conditions are reset; the result list stays until
            // ClearFaceRegistrationData.
            FirstName = string.Empty;
            LastName = string.Empty;
            CategorySelectedItem = null;
            IsEditMode = false;
        }

        public void ClearFaceRegistrationData()
        {
            FaceRegisteredList = new ObservableCollection<FaceRegisteredItem>();
            FaceRegisteredSearchResult(false);
        }

        private void SelectWatchlistItem(FaceRegisteredItem item)
        {
            foreach (var face in FaceRegisteredList)
            {
                // Selection is by reference, so only this instance is marked even when another
                // entry shares its id.
                face.IsSelected = ReferenceEquals(face, item);
            }
            // The owner receives the person before the button refresh.
            OnHandleSetWatchlistItem?.Invoke(item);
            OnHandleUpdateStatusButton?.Invoke();
        }

        /// <summary>Reads the face matching list of a server (one entry when an id is given).</summary>
        private static List<FaceRegisteredItem> ReadFaceRegistered(string serverName, string matchingListId)
        {
            var result = new List<FaceRegisteredItem>();
            try
            {
                // With an id, one condition restricts the read to the entry whose matching_list_id
                // equals it.
                var request = new GetMatchingRequests { SectionFace = new SectionFaceGetRequest { Cond = new List<SectionFaceItemGetRequest>() } };
                if (!string.IsNullOrEmpty(matchingListId))
                {
                    request.SectionFace.Cond.Add(new SectionFaceItemGetRequest
                    {
                        ColumnSearch = "matching_list_id",
                        Comp = "equal",
                        OptionSearch = "and",
                        Value = matchingListId
                    });
                }
                // Any exception is logged with the method name, and the persons converted so far
                // are returned, so callers never see an exception from here.
                var response = RequestApi.GetInstance().GetMatchingFaceList(request, serverName);
                foreach (var item in response?.ResultBody?.MatchingList ?? new List<SectionFaceGetResponseItem>())
                {
                    result.Add(ToFaceRegisteredItem(item, serverName));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        private static FaceRegisteredItem ToFaceRegisteredItem(SectionFaceGetResponseItem item, string serverName)
        {
            var images = item.ImageIDList ?? new List<MatchingImageResponseItem>();
            // The representative image is the first whose ImageRepresentive is "true" in any case,
            // otherwise the first image. With no images, Base64FaceImage is null.
            var representative = images.FirstOrDefault(i => "true".Equals(i.ImageRepresentive, StringComparison.OrdinalIgnoreCase)) ?? images.FirstOrDefault();
            return new FaceRegisteredItem
            {
                ServerName = item.MultiAIServerName ?? serverName,
                MatchingListId = item.matchingListId,
                FirstName = item.FirstName,
                LastName = item.LastName,
                Gender = item.Gender,
                Age = item.Age,
                Category = item.Category,
                MatchingStatus = item.MatchingStatus,
                Similarity = item.Similarity,
                Remarks = item.Remarks,
                ExpiredDate = item.ExpireDate,
                DeleteType = item.DeleteType,
                ImageIdList = images.Select(i => new FaceImageIdItem
                {
                    ImageId = i.ImageId,
                    ImageRepresentive = i.ImageRepresentive,
                    ThumbnailKey = i.ThumbnailKey,
                    Base64ThumbnailResponse = i.Image
                }).ToList(),
                Base64FaceImage = representative?.Image
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dropping the owner's handlers and clearing the results releases the references
                // this model holds.
                OnHandleDisableButton = null;
                OnHandleUpdateStatusButton = null;
                OnHandleLoadBorderTitle = null;
                OnHandleSetWatchlistItem = null;
                FaceRegisteredList?.Clear();
            }
            base.Dispose(disposing);
        }
    }
}

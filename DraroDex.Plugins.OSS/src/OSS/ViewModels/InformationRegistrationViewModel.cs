/*
 * Registers a face watchlist person, or changes one, on one or more AI servers. The second
 * constructor copies a registered person's fields into the form. InitializeMultiAIServers then
 * decides between new and change, and which servers are offered. Save checks the form, adds a new
 * category, and sends one request per checked server, built by CreateFaceRequest. That request
 * carries the person's existing images plus the new face. Each server's result is handled on its
 * own: successes raise events, and the window closes only when no server failed.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The form that registers a person in the face watchlist, or changes one: the person's
    /// data, the face to register, and the AI servers to register on.
    /// </summary>
    public class InformationRegistrationViewModel : ViewModelBase
    {
        /// <summary>
        /// _Item is null for a new person, and _Face is null when no face was given.
        /// </summary>
        private readonly FaceRegisteredItem _Item;
        private readonly DetectObject _Face;
        private ObservableCollection<string> _CategoryList = new ObservableCollection<string>();
        private ObservableCollection<SelectableServer> _AIServers = new ObservableCollection<SelectableServer>();
        private bool _IsNewRegistration = true;
        private string _Message;

        public delegate void FaceWatchlistDataChangedEventHandler(string matchingListId, string serverName);
        public delegate void UpdateFaceRegisteredItemEventHandler(string matchingListId);
        public delegate void UpdateCategoryListEventHandler(string newCategory);

        /// <summary>Raised for every server a person was registered on or changed on.</summary>
        public event FaceWatchlistDataChangedEventHandler OnFaceWatchlistDataChanged;

        /// <summary>Raised after an existing person was changed.</summary>
        public event UpdateFaceRegisteredItemEventHandler OnHandleUpdateFaceRegisteredItem;

        /// <summary>Raised when a category was typed that the list did not have.</summary>
        public event UpdateCategoryListEventHandler OnHandleUpdateCategoryList;

        /// <summary>A new person with the given face (or none).</summary>
        public InformationRegistrationViewModel(DetectObject face)
        {
            _Face = face;
            // FaceImage is get-only, so it can only be set in the constructors.
            FaceImage = face?.FaceImage;
            SaveCommand = new RelayCommand<object>(param => true, param => Save(param as Window));
            // Cancel only closes the window passed as the parameter; nothing is sent.
            CancelCommand = new RelayCommand<object>(param => true, param => (param as Window)?.Close());
        }

        /// <summary>Changes a registered person, adding the given face (or none) to its images.</summary>
        public InformationRegistrationViewModel(DetectObject face, FaceRegisteredItem item) : this(face)
        {
            _Item = item;
            if (item != null)
            {
                FirstName = item.FirstName;
                LastName = item.LastName;
                Gender = item.Gender;
                Age = item.Age;
                Category = item.Category;
                Remarks = item.Remarks;
                Similarity = item.Similarity;
                ExpiredDate = item.ExpiredDate;
                // A newly given face takes priority over the person's stored image.
                FaceImage = FaceImage ?? item.FaceImage;
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Category { get; set; }
        public string Remarks { get; set; }
        public string Similarity { get; set; }
        public string ExpiredDate { get; set; }
        public ImageSource FaceImage { get; }

        public ObservableCollection<string> CategoryList
        {
            get => _CategoryList;
            set { _CategoryList = value; OnPropertyChanged(); }
        }

        /// <summary>The servers offered; a new person goes to every checked one.</summary>
        public ObservableCollection<SelectableServer> AIServers
        {
            get => _AIServers;
            set { _AIServers = value; OnPropertyChanged(); }
        }

        public bool IsNewRegistration
        {
            get => _IsNewRegistration;
            set { _IsNewRegistration = value; OnPropertyChanged(); }
        }

        /// <summary>Validation or result text shown in the form.</summary>
        public string Message
        {
            get => _Message;
            set { _Message = value; OnPropertyChanged(); }
        }

        public void CreateCategoryList(List<string> categories)
        {
            CategoryList = new ObservableCollection<string>(categories ?? new List<string>());
        }

        public void InitializeMultiAIServers(bool isNewRegistration, List<string> servers)
        {
            // Without an item, the form is forced to a new registration even if false was passed,
            // because a change needs _Item.MatchingListId.
            IsNewRegistration = isNewRegistration || _Item == null;
            var names = servers ?? new List<string>();
            // A change is sent only to the server the person is on, when that server is known;
            // otherwise the given list is offered. Every offered server starts checked.
            if (!IsNewRegistration && !string.IsNullOrEmpty(_Item.ServerName))
            {
                names = new List<string> { _Item.ServerName };
            }
            AIServers = new ObservableCollection<SelectableServer>(names.Select(n => new SelectableServer { ServerName = n, IsChecked = true }));
        }

        /// <summary>Registers (or changes) the person on the checked servers and closes the form.</summary>
        public void Save(Window window)
        {
            // At least one of first name and last name must be filled in.
            if (string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName))
            {
                Message = Resources.FaceRegisteredInvalidMessage1;
                return;
            }
            var targets = AIServers.Where(s => s.IsChecked).Select(s => s.ServerName).ToList();
            if (targets.Count == 0)
            {
                Message = Resources.FaceRegisteredInvalidMessage2;
                return;
            }
            // The trimmed category is compared case-sensitively. It is added before any request is
            // sent, so it stays in the list even if every server fails.
            if (!string.IsNullOrWhiteSpace(Category) && !CategoryList.Contains(Category.Trim()))
            {
                CategoryList.Add(Category.Trim());
                OnHandleUpdateCategoryList?.Invoke(Category.Trim());
            }

            // Each server is handled on its own, so one failure does not stop the others. The
            // count decides the message and whether the window closes.
            var failures = 0;
            foreach (var server in targets)
            {
                try
                {
                    // The request is rebuilt for every server from the current form fields.
                    var request = new SetMatchingRequests { SectionFace = CreateFaceRequest() };
                    if (IsNewRegistration)
                    {
                        var response = RequestApi.GetInstance().SetMatchingList(request, server);
                        // A new registration succeeds only if the server returns a non-empty id.
                        // That id belongs to the server, so the event passes it along with the
                        // server name.
                        var id = response?.ResultBody?.MatchingListID;
                        if (string.IsNullOrEmpty(id))
                        {
                            failures++;
                            continue;
                        }
                        OnFaceWatchlistDataChanged?.Invoke(id, server);
                    }
                    else
                    {
                        var response = RequestApi.GetInstance().UpdateMatchingList(request, _Item.MatchingListId, server);
                        // A change succeeds only when the status is exactly "true".
                        if (response?.StatusBody == null || !"true".Equals(response.StatusBody.Status))
                        {
                            failures++;
                            continue;
                        }
                        OnHandleUpdateFaceRegisteredItem?.Invoke(_Item.MatchingListId);
                        OnFaceWatchlistDataChanged?.Invoke(_Item.MatchingListId, server);
                    }
                }
                catch (Exception ex)
                {
                    // An exception counts as a failure for that server and is logged; the loop
                    // continues.
                    failures++;
                    Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
            }
            // For example, with 3 servers and 1 failure the message shows 1 and the window stays
            // open.
            if (failures > 0)
            {
                Message = string.Format(IsNewRegistration ? Resources.AddItemsFailureMessage : Resources.UpdateItemsFailureMessage, failures);
                return;
            }
            window?.Close();
        }

        private SectionFaceSetRequest CreateFaceRequest()
        {
            // A new person is sent without an id. The matching status and delete type come from
            // the registered item and are null for a new person.
            var request = new SectionFaceSetRequest
            {
                MatchingListId = IsNewRegistration ? null : _Item.MatchingListId,
                FirstName = FirstName?.Trim(),
                LastName = LastName?.Trim(),
                Gender = Gender,
                Age = Age,
                Category = Category?.Trim(),
                Remarks = Remarks,
                Similarity = Similarity,
                ExpireDate = ExpiredDate,
                MatchingStatus = _Item?.MatchingStatus,
                DeleteType = _Item?.DeleteType,
                ImageIDList = new List<ImageIDListRequest>()
            };
            // The registered images are sent again with their thumbnails and face boxes, so the
            // server keeps the full image list.
            foreach (var image in _Item?.ImageIdList ?? new List<FaceImageIdItem>())
            {
                request.ImageIDList.Add(new ImageIDListRequest
                {
                    ImageId = image.ImageId,
                    ImageRepresentive = image.ImageRepresentive,
                    FaceCoordinateX = image.FaceCoordinateX,
                    FaceCoordinateY = image.FaceCoordinateY,
                    FaceWidth = image.FaceWidth,
                    FaceHeight = image.FaceHeight,
                    Image = image.Base64ThumbnailResponse
                });
            }
            // The new face becomes the representative image ("true") only when no other image
            // exists. For a person with 2 images it is sent as "false".
            if (_Face != null && !string.IsNullOrEmpty(_Face.Base64DetectFaceItem))
            {
                request.ImageIDList.Add(new ImageIDListRequest
                {
                    Image = _Face.Base64DetectFaceItem,
                    ImageRepresentive = request.ImageIDList.Count == 0 ? "true" : "false",
                    FaceCoordinateX = _Face.FaceCoordinateX,
                    FaceCoordinateY = _Face.FaceCoordinateY,
                    FaceWidth = _Face.FaceWidth,
                    FaceHeight = _Face.FaceHeight
                });
            }
            return request;
        }
    }

    /// <summary>An AI server offered for a registration, with its check box.</summary>
    public class SelectableServer : ViewModelBase
    {
        /// <summary>
        /// IsChecked raises change notification so the check box and Save see the same state;
        /// ServerName is a plain value.
        /// </summary>
        private bool _IsChecked;

        public string ServerName { get; set; }

        public bool IsChecked
        {
            get => _IsChecked;
            set { _IsChecked = value; OnPropertyChanged(); }
        }
    }
}

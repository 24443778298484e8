using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Models.Class.OCR;
using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The watchlist groups of an application (OCR code) on one AI server, edited in
    /// the group window: additions, renames and removals are kept locally until SaveOCRGroup
    /// sends them to the server.
    /// </summary>
    public class OCRGroupViewModel : GroupViewModelBase<OCRGroupItem>
    {
        public delegate void OCRGroupsChangedEventHandler(ObservableCollection<OCRGroupItem> data, string serverName);

        /// <summary>Raised when the window closes, with the server's groups as saved.</summary>
        public event OCRGroupsChangedEventHandler OCRGroupsChanged;

        /// <param name="serverName">The AI server whose groups are managed.</param>
        /// <param name="appType">Application of the groups (e.g. "Genesis").</param>
        /// <param name="isAllApplications">True to list the groups of every application.</param>
        public OCRGroupViewModel(string serverName, string appType, bool isAllApplications)
            : base(serverName, appType, isAllApplications, nameof(OCRGroupItems), nameof(OCRGroupItemSelected))
        {
        }

        public ObservableCollection<OCRGroupItem> OCRGroupItems
        {
            get => GroupItems;
            set => GroupItems = value;
        }

        public OCRGroupItem OCRGroupItemSelected
        {
            get => GroupItemSelected;
            set => GroupItemSelected = value;
        }

        public bool AddOrCopyOCRGroup(string groupName, string appType) => AddOrCopyGroup(groupName, appType);

        public bool UpdateOCRGroup(string groupName) => UpdateGroup(groupName);

        public void RemoveOCRGroup() => RemoveGroup();

        public void SaveOCRGroup() => SaveGroups();

        /// <summary>Hands the groups to the screens that list them.</summary>
        public void NotifyGroupChanged()
        {
            OCRGroupsChanged?.Invoke(OCRGroupItems, _ServerName);
        }

        protected override LPRGroupGetResponse GetGroups(string appType)
        {
            return RequestApi.GetInstance().GetOCRGroup(appType, _ServerName);
        }

        protected override BaseResponse DeleteGroup(string groupId)
        {
            return RequestApi.GetInstance().DeleteOCRGroup(groupId, _ServerName);
        }

        protected override BaseResponse SetGroup(string groupName, string appType)
        {
            return RequestApi.GetInstance().SetOCRGroup(new OCRGroupSetRequest { GroupName = groupName, AppType = appType }, _ServerName);
        }

        protected override BaseResponse UpdateGroup(string groupName, string appType, string groupId)
        {
            return RequestApi.GetInstance().UpdateOCRGroup(new OCRGroupSetRequest { GroupName = groupName, AppType = appType }, groupId, _ServerName);
        }
    }
}

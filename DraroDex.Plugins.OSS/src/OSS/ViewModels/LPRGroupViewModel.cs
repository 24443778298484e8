using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Models.Class;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The watchlist groups of an application (LPR, OCR code ...) on one AI server, edited in
    /// the group window: additions, renames and removals are kept locally until SaveLPRGroup
    /// sends them to the server.
    /// </summary>
    public class LPRGroupViewModel : GroupViewModelBase<LPRGroupItem>
    {
        public delegate void LPRGroupsChangedEventHandler(ObservableCollection<LPRGroupItem> data, string serverName);

        /// <summary>Raised when the window closes, with the server's groups as saved.</summary>
        public event LPRGroupsChangedEventHandler LPRGroupsChanged;

        /// <param name="serverName">The AI server whose groups are managed.</param>
        /// <param name="appType">Application of the groups (e.g. "LPR", "Genesis").</param>
        /// <param name="isAllApplications">True to list the groups of every application.</param>
        public LPRGroupViewModel(string serverName, string appType, bool isAllApplications)
            : base(serverName, appType, isAllApplications, nameof(LPRGroupItems), nameof(LPRGroupItemSelected))
        {
        }

        public ObservableCollection<LPRGroupItem> LPRGroupItems
        {
            get => GroupItems;
            set => GroupItems = value;
        }

        public LPRGroupItem LPRGroupItemSelected
        {
            get => GroupItemSelected;
            set => GroupItemSelected = value;
        }

        public bool AddOrCopyLPRGroup(string groupName, string appType) => AddOrCopyGroup(groupName, appType);

        public bool UpdateLPRGroup(string groupName) => UpdateGroup(groupName);

        public void RemoveLPRGroup() => RemoveGroup();

        public void SaveLPRGroup() => SaveGroups();

        /// <summary>Hands the groups to the screens that list them.</summary>
        public void NotifyGroupChanged()
        {
            LPRGroupsChanged?.Invoke(LPRGroupItems, _ServerName);
        }

        protected override LPRGroupGetResponse GetGroups(string appType)
        {
            return RequestApi.GetInstance().GetLPRGroup(appType, _ServerName);
        }

        protected override BaseResponse DeleteGroup(string groupId)
        {
            return RequestApi.GetInstance().DeleteLPRGroup(groupId, _ServerName);
        }

        protected override BaseResponse SetGroup(string groupName, string appType)
        {
            return RequestApi.GetInstance().SetLPRGroup(new LPRGroupSetRequest { GroupName = groupName, AppType = appType }, _ServerName);
        }

        protected override BaseResponse UpdateGroup(string groupName, string appType, string groupId)
        {
            return RequestApi.GetInstance().UpdateLPRGroup(new LPRGroupSetRequest { GroupName = groupName, AppType = appType }, groupId, _ServerName);
        }
    }
}

using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The watchlist groups of an application (LPR, OCR code ...) on one AI server, edited in
    /// the group window: additions, renames and removals are kept locally until SaveLPRGroup
    /// sends them to the server.
    /// </summary>
    public class LPRGroupViewModel : ViewModelBase
    {
        /// <summary>Longest group name the server accepts.</summary>
        public const int GroupNameMaxLength = 64;

        private readonly string _ServerName;
        private readonly bool _IsAllApplications;
        private ObservableCollection<LPRGroupItem> _LPRGroupItems = new ObservableCollection<LPRGroupItem>();
        private LPRGroupItem _LPRGroupItemSelected;
        private string _GroupName;
        private bool _IsChangedData;
        private bool _IsSelectToUpdateRemove;

        public delegate void LPRGroupsChangedEventHandler(ObservableCollection<LPRGroupItem> data, string serverName);

        /// <summary>Raised when the window closes, with the server's groups as saved.</summary>
        public event LPRGroupsChangedEventHandler LPRGroupsChanged;

        /// <param name="serverName">The AI server whose groups are managed.</param>
        /// <param name="appType">Application of the groups (e.g. "LPR", "Genesis").</param>
        /// <param name="isAllApplications">True to list the groups of every application.</param>
        public LPRGroupViewModel(string serverName, string appType, bool isAllApplications)
        {
            _ServerName = serverName;
            _IsAllApplications = isAllApplications;
            AppType = appType;
            LoadGroups();
        }

        public string AppType { get; set; }

        public ObservableCollection<LPRGroupItem> LPRGroupItems
        {
            get => _LPRGroupItems;
            set { _LPRGroupItems = value; OnPropertyChanged(); }
        }

        public LPRGroupItem LPRGroupItemSelected
        {
            get => _LPRGroupItemSelected;
            set
            {
                _LPRGroupItemSelected = value;
                IsSelectToUpdateRemove = value != null;
                GroupName = value?.LPRGroupName ?? string.Empty;
                OnPropertyChanged();
            }
        }

        public string GroupName
        {
            get => _GroupName;
            set { _GroupName = value; OnPropertyChanged(); }
        }

        public bool IsChangedData
        {
            get => _IsChangedData;
            set { _IsChangedData = value; OnPropertyChanged(); }
        }

        public bool IsSelectToUpdateRemove
        {
            get => _IsSelectToUpdateRemove;
            set { _IsSelectToUpdateRemove = value; OnPropertyChanged(); }
        }

        /// <summary>Adds a new group (kept locally until saved); false when the name is empty or taken.</summary>
        public bool AddOrCopyLPRGroup(string groupName, string appType)
        {
            var name = groupName?.Trim();
            if (!IsNewName(name, null))
            {
                return false;
            }
            LPRGroupItems.Add(new LPRGroupItem
            {
                LPRGroupName = name,
                LPRGroupAppType = appType ?? AppType,
                ModifiedTextType = Constants.ModifiedType.AddNew
            });
            IsChangedData = true;
            return true;
        }

        /// <summary>Renames the selected group; false when nothing is selected or the name is empty or taken.</summary>
        public bool UpdateLPRGroup(string groupName)
        {
            var name = groupName?.Trim();
            if (LPRGroupItemSelected == null || !IsNewName(name, LPRGroupItemSelected))
            {
                return false;
            }
            LPRGroupItemSelected.LPRGroupName = name;
            if (LPRGroupItemSelected.ModifiedTextType != Constants.ModifiedType.AddNew)
            {
                LPRGroupItemSelected.ModifiedTextType = Constants.ModifiedType.Edit;
            }
            LPRGroupItemSelected = null;
            IsChangedData = true;
            return true;
        }

        /// <summary>Removes the selected group (a group not yet saved simply goes away).</summary>
        public void RemoveLPRGroup()
        {
            var item = LPRGroupItemSelected;
            if (item == null)
            {
                return;
            }
            if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
            {
                LPRGroupItems.Remove(item);
            }
            else
            {
                item.IsVisibled = false;
            }
            LPRGroupItemSelected = null;
            IsChangedData = true;
        }

        /// <summary>Blocks input that would make the name longer than the server accepts.</summary>
        public void ValidationGroupName(string text, ref bool isValid)
        {
            isValid = (text ?? string.Empty).Length < GroupNameMaxLength;
        }

        /// <summary>Sends the local changes to the server, then reads the groups again.</summary>
        public void SaveLPRGroup()
        {
            var failures = 0;
            foreach (var item in LPRGroupItems.ToList())
            {
                try
                {
                    var request = new LPRGroupSetRequest { GroupName = item.LPRGroupName, AppType = item.LPRGroupAppType ?? AppType };
                    if (!item.IsVisibled && !string.IsNullOrEmpty(item.LPRGroupID))
                    {
                        failures += IsOk(RequestApi.GetInstance().DeleteLPRGroup(item.LPRGroupID, _ServerName)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
                    {
                        failures += IsOk(RequestApi.GetInstance().SetLPRGroup(request, _ServerName)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.Edit)
                    {
                        failures += IsOk(RequestApi.GetInstance().UpdateLPRGroup(request, item.LPRGroupID, _ServerName)) ? 0 : 1;
                    }
                }
                catch (Exception ex)
                {
                    failures++;
                    Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
            }
            LoadGroups();
            IsChangedData = false;
            IsSelectToUpdateRemove = false;
            if (failures > 0)
            {
                Utilities.ShowMessageBox(new Views.MessageBoxView(string.Format(Resources.UpdateItemsFailureMessage, failures), Resources.ManageGroupTitle, Constants.MessageLayoutType.OKLayout));
            }
        }

        /// <summary>Drops the local changes.</summary>
        public void CancelChanges()
        {
            LoadGroups();
            LPRGroupItemSelected = null;
        }

        /// <summary>Hands the groups to the screens that list them.</summary>
        public void NotifyGroupChanged()
        {
            LPRGroupsChanged?.Invoke(LPRGroupItems, _ServerName);
        }

        private bool IsNewName(string name, LPRGroupItem except)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= GroupNameMaxLength
                   && !LPRGroupItems.Any(g => g != except && g.IsVisibled && string.Equals(g.LPRGroupName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsOk(Domain.Response.Common.BaseResponse response)
        {
            return response?.StatusBody != null && "true".Equals(response.StatusBody.Status);
        }

        private void LoadGroups()
        {
            var items = new ObservableCollection<LPRGroupItem>();
            try
            {
                var response = RequestApi.GetInstance().GetLPRGroup(_IsAllApplications ? null : AppType, _ServerName);
                foreach (var group in response?.ResultBody?.LPRGroups ?? new List<LPRGroupItemResponse>())
                {
                    var item = new LPRGroupItem
                    {
                        LPRGroupID = group.GroupID,
                        LPRGroupName = group.GroupName,
                        LPRGroupAppType = group.AppType
                    };
                    item.ModifiedTextType = Constants.ModifiedType.None;
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            LPRGroupItems = items;
        }
    }
}

using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Models.Class.OCR;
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
    /// The watchlist groups of an application (OCR code) on one AI server, edited in
    /// the group window: additions, renames and removals are kept locally until SaveOCRGroup
    /// sends them to the server.
    /// </summary>
    public class OCRGroupViewModel : ViewModelBase
    {
        /// <summary>Longest group name the server accepts.</summary>
        public const int GroupNameMaxLength = 64;

        private readonly string _ServerName;
        private readonly bool _IsAllApplications;
        private ObservableCollection<OCRGroupItem> _OCRGroupItems = new ObservableCollection<OCRGroupItem>();
        private OCRGroupItem _OCRGroupItemSelected;
        private string _GroupName;
        private bool _IsChangedData;
        private bool _IsSelectToUpdateRemove;

        public delegate void OCRGroupsChangedEventHandler(ObservableCollection<OCRGroupItem> data, string serverName);

        /// <summary>Raised when the window closes, with the server's groups as saved.</summary>
        public event OCRGroupsChangedEventHandler OCRGroupsChanged;

        /// <param name="serverName">The AI server whose groups are managed.</param>
        /// <param name="appType">Application of the groups (e.g. "Genesis").</param>
        /// <param name="isAllApplications">True to list the groups of every application.</param>
        public OCRGroupViewModel(string serverName, string appType, bool isAllApplications)
        {
            _ServerName = serverName;
            _IsAllApplications = isAllApplications;
            AppType = appType;
            LoadGroups();
        }

        public string AppType { get; set; }

        public ObservableCollection<OCRGroupItem> OCRGroupItems
        {
            get => _OCRGroupItems;
            set { _OCRGroupItems = value; OnPropertyChanged(); }
        }

        public OCRGroupItem OCRGroupItemSelected
        {
            get => _OCRGroupItemSelected;
            set
            {
                _OCRGroupItemSelected = value;
                IsSelectToUpdateRemove = value != null;
                GroupName = value?.GroupName ?? string.Empty;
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
        public bool AddOrCopyOCRGroup(string groupName, string appType)
        {
            var name = groupName?.Trim();
            if (!IsNewName(name, null))
            {
                return false;
            }
            OCRGroupItems.Add(new OCRGroupItem
            {
                GroupName = name,
                GroupAppType = appType ?? AppType,
                ModifiedTextType = Constants.ModifiedType.AddNew
            });
            IsChangedData = true;
            return true;
        }

        /// <summary>Renames the selected group; false when nothing is selected or the name is empty or taken.</summary>
        public bool UpdateOCRGroup(string groupName)
        {
            var name = groupName?.Trim();
            if (OCRGroupItemSelected == null || !IsNewName(name, OCRGroupItemSelected))
            {
                return false;
            }
            OCRGroupItemSelected.GroupName = name;
            if (OCRGroupItemSelected.ModifiedTextType != Constants.ModifiedType.AddNew)
            {
                OCRGroupItemSelected.ModifiedTextType = Constants.ModifiedType.Edit;
            }
            OCRGroupItemSelected = null;
            IsChangedData = true;
            return true;
        }

        /// <summary>Removes the selected group (a group not yet saved simply goes away).</summary>
        public void RemoveOCRGroup()
        {
            var item = OCRGroupItemSelected;
            if (item == null)
            {
                return;
            }
            if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
            {
                OCRGroupItems.Remove(item);
            }
            else
            {
                item.IsVisibled = false;
            }
            OCRGroupItemSelected = null;
            IsChangedData = true;
        }

        /// <summary>Blocks input that would make the name longer than the server accepts.</summary>
        public void ValidationGroupName(string text, ref bool isValid)
        {
            isValid = (text ?? string.Empty).Length < GroupNameMaxLength;
        }

        /// <summary>Sends the local changes to the server, then reads the groups again.</summary>
        public void SaveOCRGroup()
        {
            var failures = 0;
            foreach (var item in OCRGroupItems.ToList())
            {
                try
                {
                    var request = new OCRGroupSetRequest { GroupName = item.GroupName, AppType = item.GroupAppType ?? AppType };
                    if (!item.IsVisibled && !string.IsNullOrEmpty(item.GroupId))
                    {
                        failures += IsOk(RequestApi.GetInstance().DeleteOCRGroup(item.GroupId, _ServerName)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
                    {
                        failures += IsOk(RequestApi.GetInstance().SetOCRGroup(request, _ServerName)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.Edit)
                    {
                        failures += IsOk(RequestApi.GetInstance().UpdateOCRGroup(request, item.GroupId, _ServerName)) ? 0 : 1;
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
            OCRGroupItemSelected = null;
        }

        /// <summary>Hands the groups to the screens that list them.</summary>
        public void NotifyGroupChanged()
        {
            OCRGroupsChanged?.Invoke(OCRGroupItems, _ServerName);
        }

        private bool IsNewName(string name, OCRGroupItem except)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= GroupNameMaxLength
                   && !OCRGroupItems.Any(g => g != except && g.IsVisibled && string.Equals(g.GroupName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsOk(Domain.Response.Common.BaseResponse response)
        {
            return response?.StatusBody != null && "true".Equals(response.StatusBody.Status);
        }

        private void LoadGroups()
        {
            var items = new ObservableCollection<OCRGroupItem>();
            try
            {
                var response = RequestApi.GetInstance().GetOCRGroup(_IsAllApplications ? null : AppType, _ServerName);
                foreach (var group in response?.ResultBody?.LPRGroups ?? new List<LPRGroupItemResponse>())
                {
                    var item = new OCRGroupItem
                    {
                        GroupId = group.GroupID,
                        GroupName = group.GroupName,
                        GroupAppType = group.AppType
                    };
                    item.ModifiedTextType = Constants.ModifiedType.None;
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            OCRGroupItems = items;
        }
    }
}

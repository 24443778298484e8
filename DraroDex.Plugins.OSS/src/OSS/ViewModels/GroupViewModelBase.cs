using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Response.Common;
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
    /// the group window: additions, renames and removals are kept locally until saved, then sent
    /// to the server. The subclasses name the group kind and call its requests.
    /// </summary>
    public abstract class GroupViewModelBase<TItem> : ViewModelBase where TItem : class, IGroupItem, new()
    {
        /// <summary>Longest group name the server accepts.</summary>
        public const int GroupNameMaxLength = 64;

        protected readonly string _ServerName;
        private readonly bool _IsAllApplications;
        private readonly string _ItemsPropertyName;
        private readonly string _SelectedPropertyName;
        private ObservableCollection<TItem> _GroupItems = new ObservableCollection<TItem>();
        private TItem _GroupItemSelected;
        private string _GroupName;
        private bool _IsChangedData;
        private bool _IsSelectToUpdateRemove;

        /// <param name="serverName">The AI server whose groups are managed.</param>
        /// <param name="appType">Application of the groups (e.g. "LPR", "Genesis").</param>
        /// <param name="isAllApplications">True to list the groups of every application.</param>
        /// <param name="itemsPropertyName">Name the view binds the group list under.</param>
        /// <param name="selectedPropertyName">Name the view binds the selected group under.</param>
        protected GroupViewModelBase(string serverName, string appType, bool isAllApplications, string itemsPropertyName, string selectedPropertyName)
        {
            _ServerName = serverName;
            _IsAllApplications = isAllApplications;
            _ItemsPropertyName = itemsPropertyName;
            _SelectedPropertyName = selectedPropertyName;
            AppType = appType;
            LoadGroups();
        }

        public string AppType { get; set; }

        protected ObservableCollection<TItem> GroupItems
        {
            get => _GroupItems;
            set { _GroupItems = value; OnPropertyChanged(_ItemsPropertyName); }
        }

        protected TItem GroupItemSelected
        {
            get => _GroupItemSelected;
            set
            {
                _GroupItemSelected = value;
                IsSelectToUpdateRemove = value != null;
                GroupName = value?.GroupName ?? string.Empty;
                OnPropertyChanged(_SelectedPropertyName);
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

        /// <summary>Reads the groups of the application (all applications when null).</summary>
        protected abstract LPRGroupGetResponse GetGroups(string appType);

        protected abstract BaseResponse DeleteGroup(string groupId);

        protected abstract BaseResponse SetGroup(string groupName, string appType);

        protected abstract BaseResponse UpdateGroup(string groupName, string appType, string groupId);

        /// <summary>Adds a new group (kept locally until saved); false when the name is empty or taken.</summary>
        protected bool AddOrCopyGroup(string groupName, string appType)
        {
            var name = groupName?.Trim();
            if (!IsNewName(name, null))
            {
                return false;
            }
            GroupItems.Add(new TItem
            {
                GroupName = name,
                GroupAppType = appType ?? AppType,
                ModifiedTextType = Constants.ModifiedType.AddNew
            });
            IsChangedData = true;
            return true;
        }

        /// <summary>Renames the selected group; false when nothing is selected or the name is empty or taken.</summary>
        protected bool UpdateGroup(string groupName)
        {
            var name = groupName?.Trim();
            if (GroupItemSelected == null || !IsNewName(name, GroupItemSelected))
            {
                return false;
            }
            GroupItemSelected.GroupName = name;
            if (GroupItemSelected.ModifiedTextType != Constants.ModifiedType.AddNew)
            {
                GroupItemSelected.ModifiedTextType = Constants.ModifiedType.Edit;
            }
            GroupItemSelected = null;
            IsChangedData = true;
            return true;
        }

        /// <summary>Removes the selected group (a group not yet saved simply goes away).</summary>
        protected void RemoveGroup()
        {
            var item = GroupItemSelected;
            if (item == null)
            {
                return;
            }
            if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
            {
                GroupItems.Remove(item);
            }
            else
            {
                item.IsVisibled = false;
            }
            GroupItemSelected = null;
            IsChangedData = true;
        }

        /// <summary>Blocks input that would make the name longer than the server accepts.</summary>
        public void ValidationGroupName(string text, ref bool isValid)
        {
            isValid = (text ?? string.Empty).Length < GroupNameMaxLength;
        }

        /// <summary>Sends the local changes to the server, then reads the groups again.</summary>
        protected void SaveGroups()
        {
            var failures = 0;
            foreach (var item in GroupItems.ToList())
            {
                try
                {
                    var appType = item.GroupAppType ?? AppType;
                    if (!item.IsVisibled && !string.IsNullOrEmpty(item.GroupId))
                    {
                        failures += IsOk(DeleteGroup(item.GroupId)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.AddNew)
                    {
                        failures += IsOk(SetGroup(item.GroupName, appType)) ? 0 : 1;
                    }
                    else if (item.ModifiedTextType == Constants.ModifiedType.Edit)
                    {
                        failures += IsOk(UpdateGroup(item.GroupName, appType, item.GroupId)) ? 0 : 1;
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
            GroupItemSelected = null;
        }

        private bool IsNewName(string name, TItem except)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= GroupNameMaxLength
                   && !GroupItems.Any(g => g != except && g.IsVisibled && string.Equals(g.GroupName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsOk(BaseResponse response)
        {
            return response?.StatusBody != null && "true".Equals(response.StatusBody.Status);
        }

        private void LoadGroups()
        {
            var items = new ObservableCollection<TItem>();
            try
            {
                var response = GetGroups(_IsAllApplications ? null : AppType);
                foreach (var group in response?.ResultBody?.LPRGroups ?? new List<LPRGroupItemResponse>())
                {
                    var item = new TItem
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
            GroupItems = items;
        }
    }
}

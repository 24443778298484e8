/*
 * Drives the face watchlist screen. It owns a ConditionSearchViewModel and listens to its events
 * to enable or disable the change and new-registration buttons. Its commands open the registration
 * dialog, for a new entry or to edit the selected one, and the face-sync window. Each registration
 * dialog gets a fresh InformationRegistrationViewModel whose events are subscribed only around the
 * Utilities.ShowDialog call, so category updates, item refreshes and data-change notifications
 * flow back while it is open, and data changes are re-raised through OnFaceWatchlistDataChanged.
 * Categories are reloaded through the static AIPluginViewModel.FaceCategories for the selected AI
 * server, and Dispose detaches from the search model and disposes it.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using DraroDex.Plugins.OSS.Views.UserControls.SyncFace;
using DraroDex.Plugins.OSS.Models.SyncFace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class FaceWatchlistViewModel : ViewModelBase, IDisposable
    {
        #region Commands

        /// <summary>
        /// Receives the matching list id and the server name forwarded from the registration
        /// dialog.
        /// </summary>
        public delegate void OnFaceWatchlistDataChangedEventHandler(string matchingListId, string serverName);
        public event OnFaceWatchlistDataChangedEventHandler OnFaceWatchlistDataChanged;
        public ICommand ChangeRegistrationCommand { get; set; }

        public ICommand NewRegistrationCommand { get; set; }

        public ICommand CopyFaceSyncCommand { get; set; }

        private ConditionSearchViewModel _ConditionSearchModel;

        public ConditionSearchViewModel ConditionSearchModel
        {
            get => _ConditionSearchModel; set
            {
                _ConditionSearchModel = value;
                OnPropertyChanged(nameof(ConditionSearchModel));
            }
        }

        /// <summary>
        /// Set true only when exactly one registered face is selected; see UpdateStatusButton.
        /// </summary>
        private bool _IsEnableChangeButton;

        public bool IsEnableChangeButton
        {
            get => _IsEnableChangeButton;
            set
            {
                _IsEnableChangeButton = value;
                OnPropertyChanged(nameof(IsEnableChangeButton));
            }
        }

        private bool _IsEnableNewRegistrationButton;

        public bool IsEnableNewRegistrationButton
        {
            get => _IsEnableNewRegistrationButton;
            set
            {
                _IsEnableNewRegistrationButton = value;
                OnPropertyChanged(nameof(IsEnableNewRegistrationButton));
            }
        }

        /// <summary>
        /// Read from Utilities on each access; no change notification is raised for it here.
        /// </summary>
        public bool IsEnableUploadPhoto
        {
            get => Utilities.GetEnableUploadphoto();
        }

        #endregion Commands

        public FaceWatchlistViewModel()
        {
            // Fields are set directly, so no notification fires during construction, and the
            // change button starts false by default.
            _IsEnableNewRegistrationButton = true;
            _ConditionSearchModel = new ConditionSearchViewModel();
            // A search starting disables both buttons, and a status update recomputes them from
            // the current selection.
            _ConditionSearchModel.OnHandleDisableButton += UpdateStatusButtonWhenSearching;
            _ConditionSearchModel.OnHandleUpdateStatusButton += UpdateStatusButton;

            // The canExecute delegates of all three commands always return true.
            ChangeRegistrationCommand = new RelayCommand<object>(parm => true, param =>
            {
                OpenInformationFaceWatchlist(false);
            });

            NewRegistrationCommand = new RelayCommand<object>(_ => true, param =>
            {
                OpenInformationFaceWatchlist(true);
            });

            CopyFaceSyncCommand = new RelayCommand<object>(_ => true, param =>
            {
                SysnWatchlistOpenPopup();
            });

            // Server names come from AIServerHelper.AIServerConnections and are set before the
            // category refresh, which reads ConditionSearchModel.AIServerSelectedItem.
            _ConditionSearchModel.InitializeMultiAIServers(AIServerHelper.AIServerConnections.Select(x => x.ServerName).ToList());
            RefreshFaceCategories();
        }

        /// <summary>
        /// Update Status Button When doing Search
        /// </summary>
        private void UpdateStatusButton()
        {
            // New registration is always re-enabled. Change is enabled only for exactly one
            // selected face, so two selected faces leave it false.
            IsEnableNewRegistrationButton = true;
            if (ConditionSearchModel != null && ConditionSearchModel.FaceRegisteredList != null)
            {
                if (ConditionSearchModel.FaceRegisteredList.Count(a => a.IsSelected) == 1)
                {
                    IsEnableChangeButton = true;
                    return;
                }
            }
            IsEnableChangeButton = false;
        }

        private void UpdateStatusButtonWhenSearching()
        {
            IsEnableChangeButton = false;
            IsEnableNewRegistrationButton = false;
        }

        /// <summary>
        /// Open Information registration form select face watchlist
        /// </summary>
        /// <param name="isAddNewItem"></param>
        public void OpenInformationFaceWatchlist(Boolean isAddNewItem)
        {
            // Stays an empty list when there is no search model.
            var categories = new List<string>();
            if (ConditionSearchModel != null)
            {
                categories = ConditionSearchModel.CategoryList.ToList();
            }

            InformationRegistrationViewModel viewModel;
            if (isAddNewItem == false)
            {
                // May be null when zero or several faces are selected, and it is passed on as is.
                FaceRegisteredItem faceRegisteredItem = GetFaceMatchingSelected();
                viewModel = new InformationRegistrationViewModel(null, faceRegisteredItem);
                // Only the edit path subscribes to item updates. Removing that handler afterwards
                // in the new-item path has no effect on a standard event.
                viewModel.OnHandleUpdateFaceRegisteredItem += HandleUpdateFaceRegisterItem;
            }
            else
            {
                viewModel = new InformationRegistrationViewModel(null);
            }
            viewModel.CreateCategoryList(categories);
            viewModel.OnHandleUpdateCategoryList += HandleUpdateCategoryList;
            viewModel.OnFaceWatchlistDataChanged += FaceWatchlistDataChanged;

            List<string> aIServerSelectedItems = ConditionSearchModel.GetMultiAIServerForInformationWindow();
            viewModel.InitializeMultiAIServers(isAddNewItem, aIServerSelectedItems);
            var informationRegistration = new InformationRegistrationControl()
            {
                ShowInTaskbar = false,
                DataContext = viewModel
            };
            Utilities.ShowDialog(informationRegistration);
            // Handlers are detached once the dialog returns, so the dialog view model no longer
            // calls back into this instance.
            viewModel.OnHandleUpdateFaceRegisteredItem -= HandleUpdateFaceRegisterItem;
            viewModel.OnHandleUpdateCategoryList -= HandleUpdateCategoryList;
            viewModel.OnFaceWatchlistDataChanged -= FaceWatchlistDataChanged;
        }


        private void SysnWatchlistOpenPopup()
        {
            // The first open WatchlistSetupWindow becomes the owner, or null when none is open,
            // leaving the sync window unowned.
            var watchlistWindow = Application.Current.Windows
                .OfType<Window>()
                .Where((Window w) => (object)w is WatchlistSetupWindow)
                .FirstOrDefault();

            var viewModel = new SysnFaceWatchlistViewModel();
            var syncFaceWatchlistWindow = new SyncFaceWatchlist(viewModel)
            {
                AllowsTransparency = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Topmost = false,
                ResizeMode = ResizeMode.CanResize,
                Owner = watchlistWindow,
            };
            // Blocks until the sync window closes.
            syncFaceWatchlistWindow.ShowDialog();
        }

        private void HandleUpdateCategoryList(string newCategory)
        {
            if (ConditionSearchModel != null)
            {
                // Reloads categories from the selected server and replaces CategoryList with a new
                // collection. This is the same work as RefreshFaceCategories, and the newCategory
                // argument is not read.
                AIPluginViewModel.RefreshFaceCategories(ConditionSearchModel.AIServerSelectedItem);
                if (ConditionSearchModel != null)
                {
                    ConditionSearchModel.CategoryList = new ObservableCollection<string>(AIPluginViewModel.FaceCategories);
                }
            }
        }

        private void RefreshFaceCategories()
        {
            if (ConditionSearchModel != null)
            {
                AIPluginViewModel.RefreshFaceCategories(ConditionSearchModel.AIServerSelectedItem);
                if (ConditionSearchModel != null)
                {
                    ConditionSearchModel.CategoryList = new ObservableCollection<string>(AIPluginViewModel.FaceCategories);
                }
            }
        }

        private void HandleUpdateFaceRegisterItem(string matchingListId)
        {
            // Re-fetches the edited entry by its matching list id; nothing happens when there is
            // no search model.
            ConditionSearchModel?.GetFaceRegisteredByMatchingId(matchingListId);
        }

        /// <summary>
        /// Check if one item is selected in Face Watchlist and return this item
        /// </summary>
        /// <returns></returns>
        public FaceRegisteredItem GetFaceMatchingSelected()
        {
            if (ConditionSearchModel == null || ConditionSearchModel.FaceRegisteredList == null)
            {
                return null;
            }
            // Returns null unless exactly one face is selected, so zero or three selected faces
            // both give null.
            if (ConditionSearchModel.FaceRegisteredList.Count(a => a.IsSelected) != 1)
            {
                return null;
            }
            return ConditionSearchModel.FaceRegisteredList.FirstOrDefault(a => a.IsSelected);
        }

        public void FaceWatchlistDataChanged(string matchingListId, string serverName)
        {
            // Forwards the dialog's change to outside subscribers, if there are any.
            OnFaceWatchlistDataChanged?.Invoke(matchingListId, serverName);
        }

        #region IDisposable Support

        private bool _DisposedValue;

        /// <summary>
        /// Cleanup runs once. The flag is set even when disposing is false, so later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    if (_ConditionSearchModel != null)
                    {
                        // Handlers are removed before disposing, so the search model no longer
                        // holds this instance through its events.
                        _ConditionSearchModel.OnHandleDisableButton -= UpdateStatusButtonWhenSearching;
                        _ConditionSearchModel.OnHandleUpdateStatusButton -= UpdateStatusButton;
                        ConditionSearchModel.Dispose();
                        ConditionSearchModel = null;
                        CopyFaceSyncCommand = null;
                    }
                }
            }
            _DisposedValue = true;
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion IDisposable Support
    }
}

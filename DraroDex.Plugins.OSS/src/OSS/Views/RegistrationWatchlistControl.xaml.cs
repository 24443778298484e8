using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using BaseViewModel = DraroDex.Plugins.OSS.Domain.Models.BaseViewModel;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Registers a hit in the people watchlist: a matching list named by the user, holding the
    /// hit's attributes, is added on each chosen AI server that has people cameras. The vehicle
    /// registration is the same window on the vehicle watchlist.
    /// </summary>
    public partial class RegistrationWatchlistControl : Window
    {
        private readonly List<ServerViewModel> _Servers;
        protected readonly string _ThumbnailBase64;
        protected readonly List<HighScoreAttribute> _Attributes;
        protected readonly string _DayNight;

        public RegistrationWatchlistControl(List<ServerViewModel> servers, string thumbnailBase64, List<HighScoreAttribute> attributes, string dayNight)
        {
            InitializeComponent();
            _ThumbnailBase64 = thumbnailBase64;
            _Attributes = attributes ?? new List<HighScoreAttribute>();
            _DayNight = dayNight;
            _Servers = (servers ?? new List<ServerViewModel>())
                .Where(s => s.IsConnected && s.CameraInfo.Any(c => c.SupportedApps.Contains(Section.ToString().ToLower())))
                .ToList();
            foreach (var server in _Servers)
            {
                server.IsServerChecked = true;
            }
            Title = Properties.Resources.PeopleWatchlistSetupTitle;
            imgThumbnail.Source = string.IsNullOrEmpty(thumbnailBase64) ? null : BaseViewModel.Base64ToImage(thumbnailBase64);
            lstAttributes.ItemsSource = _Attributes;
            lstServers.ItemsSource = _Servers;
            txtWatchlistName.Text = string.Format("{0} {1:yyyyMMddHHmmss}", Section, DateTime.Now);
        }

        /// <summary>The watchlist section this window registers in.</summary>
        protected virtual Constants.SystemType Section => Constants.SystemType.People;

        /// <summary>The user's right to edit the section's watchlist.</summary>
        protected virtual bool HasPermission => DraroDexFactory.CurrentUser != null && DraroDexFactory.CurrentUser.AllowPeopleWatchlist;

        /// <summary>
        /// The window opens only when the user may edit the watchlist and some AI server has a
        /// camera of the section; otherwise the user is told why.
        /// </summary>
        public bool CheckWatchlistItem()
        {
            if (!HasPermission || _Servers.Count == 0)
            {
                Utilities.ShowDialog(new MessageBoxView(Properties.Resources.DoNotHavePermissionUseFaceWatchlist, Title, Constants.MessageLayoutType.OKLayout));
                return false;
            }
            return true;
        }

        /// <summary>The matching list request of one server.</summary>
        protected virtual SetMatchingRequests CreateRequest(string watchlistName, ServerViewModel server)
        {
            return new SetMatchingRequests
            {
                SrvID = server.ServerId,
                SectionPeople = new SectionPeopleSetRequest
                {
                    MatchingListName = watchlistName,
                    MatchingStatus = "enable",
                    Gender = Values("gender"),
                    Age = Values("age")
                }
            };
        }

        /// <summary>The values of one attribute of the hit (null when it has none).</summary>
        protected List<string> Values(string attributeName)
        {
            var values = _Attributes.Where(a => attributeName.Equals(a.AttributeItem) && !string.IsNullOrEmpty(a.AttributeValue)).Select(a => a.AttributeValue).ToList();
            return values.Count == 0 ? null : values;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string name = txtWatchlistName.Text?.Trim();
            if (string.IsNullOrEmpty(name) || name.Length > 64)
            {
                Utilities.ShowDialog(new MessageBoxView(Properties.Resources.WatchlistUnsavedChanges, Title, Constants.MessageLayoutType.OKLayout));
                return;
            }
            int saved = 0;
            var chosen = _Servers.Where(s => s.IsServerChecked != false).ToList();
            foreach (var server in chosen)
            {
                try
                {
                    var response = RequestApi.GetInstance().SetMatchingList(CreateRequest(name, server), server.ServerName);
                    if (response?.StatusBody != null && "true".Equals(response.StatusBody.Status))
                    {
                        saved++;
                    }
                }
                catch (Exception ex)
                {
                    Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
            }
            string message = saved == chosen.Count ? Properties.Resources.AddItemsSuccessMessage : Properties.Resources.ConnectToServerErrorMessage;
            Utilities.ShowDialog(new MessageBoxView(message, Title, Constants.MessageLayoutType.OKLayout));
            if (saved == chosen.Count)
            {
                Close();
            }
        }
    }
}

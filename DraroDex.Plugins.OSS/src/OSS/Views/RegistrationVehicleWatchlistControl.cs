/*
 * Reuses the people registration window's whole flow: server filtering, the default name, the name
 * check and the per-server save loop. It overrides only the section, the permission check and the
 * request built for each server.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System.Collections.Generic;
using System.Linq;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Registers a vehicle hit in the vehicle watchlist: the people registration window, on the
    /// vehicle section, with the hit's type, colour, image and day/night mode.
    /// </summary>
    public class RegistrationVehicleWatchlistControl : RegistrationWatchlistControl
    {
        public RegistrationVehicleWatchlistControl(List<ServerViewModel> servers, string thumbnailBase64, List<HighScoreAttribute> attributes, string dayNight)
            : base(servers, thumbnailBase64, attributes, dayNight)
        {
            Title = Properties.Resources.VehicleWatchlistSetupTitle;
        }

        /// <summary>
        /// The base constructor reads this override, so servers are filtered on vehicle cameras and
        /// the default name starts with "Vehicle".
        /// </summary>
        protected override Constants.SystemType Section => Constants.SystemType.Vehicle;

        /// <summary>
        /// No current user denies the permission, and only a value of true grants it.
        /// </summary>
        protected override bool HasPermission => DraroDexFactory.CurrentUser != null && DraroDexFactory.CurrentUser.AllowVehicleWatchlist == true;

        protected override SetMatchingRequests CreateRequest(string watchlistName, ServerViewModel server)
        {
            // Only the cameras listing the lowercased section name among their apps are sent with
            // the list.
            var vehicleCameras = server.CameraInfo.Where(c => c.SupportedApps.Contains(Constants.SystemType.Vehicle.ToString().ToLower()));
            // Only the first vehicle type and colour of the hit are sent. When the hit has none,
            // Values gives null and the field stays null.
            return new SetMatchingRequests
            {
                SrvID = server.ServerId,
                SectionVehicle = new SectionVehicleSetRequest
                {
                    MatchingListName = watchlistName,
                    Cameras = vehicleCameras.Select(c => new Domain.Request.Models.CameraSectionItem { ServerId = c.ServerId, CameraId = c.CameraId }).ToList(),
                    Image = _ThumbnailBase64,
                    VehicleType = Values("vehicle_type")?.FirstOrDefault(),
                    VehicleColor = Values("vehicle_color")?.FirstOrDefault(),
                    DayNight = _DayNight
                }
            };
        }
    }
}

/*
 * Picks the icon for a central server object from two fixed tables. The object kind is looked up
 * first. The resource type is tried only when the kind has no entry, and a generic resource icon
 * is returned when neither table matches. The extension method reads both keys from an object: an
 * object that is not a resource uses Unknown as its resource type, and a null object gives None.
 * Both tables are private and only read here, so they never change after they are built.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// The icon of a server object, chosen by its kind.
    /// </summary>
    public static class CsObjectImages
    {
        /// <summary>
        /// Keyed by object kind, with several kinds sharing one icon, such as the three layout
        /// kinds. A kind missing here falls through to the resource-type table.
        /// </summary>
        private static readonly Dictionary<CSObjectTypes, ImageType> ByObjectType = new Dictionary<CSObjectTypes, ImageType>
        {
            { CSObjectTypes.Server, ImageType.ServerType1 },
            { CSObjectTypes.ServerStorage, ImageType.Storage },
            { CSObjectTypes.StorageDirectory, ImageType.Directory },
            { CSObjectTypes.Device, ImageType.Device },
            { CSObjectTypes.DeviceChannel, ImageType.Channel_32x32 },
            { CSObjectTypes.SharedChannel, ImageType.Cross_Link_Video_32x32 },
            { CSObjectTypes.User, ImageType.User },
            { CSObjectTypes.UserGroup, ImageType.CS_USER_GROUP_32x32 },
            { CSObjectTypes.UserGroupLdap, ImageType.CS_USER_GROUP_32x32 },
            { CSObjectTypes.Folder, ImageType.Folder },
            { CSObjectTypes.Organization, ImageType.Organization },
            { CSObjectTypes.Map, ImageType.Map },
            { CSObjectTypes.GeoMap, ImageType.Map },
            { CSObjectTypes.MailServer, ImageType.MAIL_TO },
            { CSObjectTypes.Webpage, ImageType.Web_Page_32x32 },
            { CSObjectTypes.DataSource, ImageType.DatabaseConnection },
            { CSObjectTypes.DataSourceProfile, ImageType.Profile_32x32 },
            { CSObjectTypes.TimeSeriesDatabase, ImageType.DatabaseConnection },
            { CSObjectTypes.ExternalService, ImageType.ExternalSubmittalTarget },
            { CSObjectTypes.Event, ImageType.Event_32x32 },
            { CSObjectTypes.Action, ImageType.EventAction },
            { CSObjectTypes.EventCondition, ImageType.EventCondition16 },
            { CSObjectTypes.EventSchedule, ImageType.Calendar_32x32 },
            { CSObjectTypes.UserCalendar, ImageType.Calendar_Days_32x32 },
            { CSObjectTypes.RecordingConfig, ImageType.Retention },
            { CSObjectTypes.RecordingProfile, ImageType.Profile_32x32 },
            { CSObjectTypes.FailoverCluster, ImageType.Failover_32x32 },
            { CSObjectTypes.ReportConfig, ImageType.Report },
            { CSObjectTypes.VCACounter, ImageType.Counter },
            { CSObjectTypes.SoftwareCounter, ImageType.Counter },
            { CSObjectTypes.ClientUnit, ImageType.Computer },
            { CSObjectTypes.Tag, ImageType.CS_TAG_32x32 },
            { CSObjectTypes.SubjectFr, ImageType.CS_SUBJECT_32x32 },
            { CSObjectTypes.SubjectLpr, ImageType.CS_SUBJECT_32x32 },
            { CSObjectTypes.BookmarkEscalationRule, ImageType.Bookmarks_32x32 },
            { CSObjectTypes.AccessControlConfig, ImageType.Security_32x32 },
            { CSObjectTypes.Door, ImageType.Security_32x32 },
            { CSObjectTypes.OnvifServer, ImageType.Device_ONVIF_32x32 },
            { CSObjectTypes.Policies, ImageType.Audit_Policy_32x32 },
            { CSObjectTypes.ScheduledPermission, ImageType.AccessRight_32x32 },
            { CSObjectTypes.Indicator, ImageType.Marker_32x32 },
            { CSObjectTypes.MapLink, ImageType.FolderLinkedResource_32x32 },
            { CSObjectTypes.VideoWall, ImageType.Video_Grid_32x32 },
            { CSObjectTypes.Layout, ImageType.Video_Grid_32x32 },
            { CSObjectTypes.SharedLayout, ImageType.Video_Grid_32x32 },
        };

        /// <summary>
        /// Keyed by resource type and consulted only when the object kind has no entry, so an entry
        /// here never overrides the kind's own icon. Several device, channel and group types share
        /// one icon each.
        /// </summary>
        private static readonly Dictionary<ResourceType, ImageType> ByResourceType = new Dictionary<ResourceType, ImageType>
        {
            { ResourceType.Server, ImageType.ServerType1 },
            { ResourceType.ServerStorage, ImageType.Storage },
            { ResourceType.Device, ImageType.Device },
            { ResourceType.CameraDevice, ImageType.Device },
            { ResourceType.MultipleDevicesDevice, ImageType.Device },
            { ResourceType.Channel, ImageType.Channel_32x32 },
            { ResourceType.DeviceChannel, ImageType.Channel_32x32 },
            { ResourceType.MultipleDevicesChannel, ImageType.Channel_32x32 },
            { ResourceType.User, ImageType.User },
            { ResourceType.UserGroup, ImageType.CS_USER_GROUP_32x32 },
            { ResourceType.AdminGroup, ImageType.CS_USER_SHIELD_32x32 },
            { ResourceType.ComputerUserGroup, ImageType.CS_USER_GROUP_32x32 },
            { ResourceType.Workstation, ImageType.Computer },
            { ResourceType.Organization, ImageType.Organization },
            { ResourceType.Folder, ImageType.Folder },
            { ResourceType.Map, ImageType.Map },
            { ResourceType.MapLink, ImageType.FolderLinkedResource_32x32 },
            { ResourceType.Layout, ImageType.Video_Grid_32x32 },
            { ResourceType.SharedLayout, ImageType.Video_Grid_32x32 },
            { ResourceType.VideoWall, ImageType.Video_Grid_32x32 },
            { ResourceType.Webpage, ImageType.Web_Page_32x32 },
            { ResourceType.Indicator, ImageType.Marker_32x32 },
            { ResourceType.Door, ImageType.Security_32x32 },
            { ResourceType.VisualGroup, ImageType.Group },
            { ResourceType.DeviceGroup, ImageType.Group },
            { ResourceType.DeviceChannelGroup, ImageType.Group },
            { ResourceType.DataSource, ImageType.DatabaseConnection },
            { ResourceType.DataSourceProfile, ImageType.Profile_32x32 },
            { ResourceType.ExternalService, ImageType.ExternalSubmittalTarget },
            { ResourceType.BookmarkEscalationRule, ImageType.Bookmarks_32x32 },
            { ResourceType.MailServer, ImageType.MAIL_TO },
            { ResourceType.TimeSeriesDatabase, ImageType.DatabaseConnection },
            { ResourceType.ServerDiscovery, ImageType.ServerType1 },
        };

        /// <summary>
        /// The icon of a kind; a kind without an icon of its own takes the icon of its resource
        /// type, or else the generic resource icon.
        /// </summary>
        public static ImageType GetImageType(CSObjectTypes csObjectType, ResourceType resourceType)
        {
            // The order matters: a kind found here wins even when its resource type maps to a
            // different icon. For example, the Server kind returns ServerType1 without the
            // resource type being read.
            if (ByObjectType.TryGetValue(csObjectType, out var imageType))
                return imageType;
            // Example: a kind with no entry whose resource type is AdminGroup gets
            // CS_USER_SHIELD_32x32 from this table.
            if (ByResourceType.TryGetValue(resourceType, out imageType))
                return imageType;
            // Reached when neither table knows the pair, for example a kind with no entry together
            // with ResourceType.Unknown, which has no entry either.
            return ImageType.CS_RESOURCE_32x32;
        }

        /// <summary>
        /// The icon of the object's kind; a plain graph resource takes the icon of its resource type.
        /// </summary>
        public static ImageType GetImageType(this ICSObject csObject)
        {
            // A null object gets None, not the generic icon that unknown kinds get.
            if (csObject == null)
                return ImageType.None;
            // Objects that are not resources pass Unknown, so when their kind has no entry they
            // fall back to the generic icon.
            return GetImageType(csObject.ObjectType, (csObject as IResource)?.Type ?? ResourceType.Unknown);
        }
    }
}

using System;

namespace CentralServer
{
    // The kinds of a server configuration that the configuration import (Garvanex.Migration) moves
    // between servers and that no other part names. Files (graphics, sounds, videos, firmware,
    // fonts) keep their content in BinaryData objects whose ResourceId is the file resource.
    // Task and Font carry a suffix so that they do not clash with System.Threading.Tasks.Task and
    // System.Drawing.Font in files that import those namespaces.

    [Serializable]
    [CsObjectType(CSObjectTypes.Task)]
    public partial class TaskResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DefaultGraphic)]
    public partial class DefaultGraphic : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SoundFile)]
    public partial class SoundFile : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoFile)]
    public partial class VideoFile : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.FaceList)]
    public partial class FaceList : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Firmware)]
    public partial class Firmware : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Font)]
    public partial class FontResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Role)]
    public partial class Role : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Holiday)]
    public partial class Holiday : Resource
    {
        public DateTime Date { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.HolidayGroup)]
    public partial class HolidayGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Template)]
    public partial class Template : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateGroup)]
    public partial class TemplateGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateCategory)]
    public partial class TemplateCategory : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateFont)]
    public partial class TemplateFont : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateResource)]
    public partial class TemplateResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateVariable)]
    public partial class TemplateVariable : Resource
    {
        public string Value { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateSchedule)]
    public partial class TemplateSchedule : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateAssignmentGroup)]
    public partial class TemplateAssignmentGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Campaign)]
    public partial class Campaign : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Playlist)]
    public partial class Playlist : Resource
    {
    }

    /// <summary>
    /// Membership of a device in a device group.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceGroupAssignment)]
    public partial class DeviceGroupAssignment : CsObject
    {
        public int DeviceGroupId { get; set; }

        public int DeviceId { get; set; }

        public override int GetParentResourceId()
        {
            return DeviceGroupId;
        }
    }

    /// <summary>
    /// A named server setting.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.Setting)]
    public partial class Setting : CsObject
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A template placed on a resource.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateAssignment)]
    public partial class TemplateAssignment : CsObject
    {
        public int TemplateId { get; set; }

        public int ResourceId { get; set; }

        public override int GetParentResourceId()
        {
            return TemplateId;
        }
    }

    /// <summary>
    /// One entry of a template, naming the resource it shows.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateItem)]
    public partial class TemplateItem : CsObject
    {
        public int TemplateId { get; set; }

        public int ResourceId { get; set; }

        public string Name { get; set; }

        public override int GetParentResourceId()
        {
            return TemplateId;
        }
    }

    /// <summary>
    /// One entry of a campaign, in order.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.CampaignItem)]
    public partial class CampaignItem : CsObject
    {
        public int CampaignId { get; set; }

        public int ResourceId { get; set; }

        public int Order { get; set; }

        public override int GetParentResourceId()
        {
            return CampaignId;
        }
    }

    /// <summary>
    /// One entry of a playlist, in order.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.PlaylistItem)]
    public partial class PlaylistItem : CsObject
    {
        public int PlaylistId { get; set; }

        public int ResourceId { get; set; }

        public int Order { get; set; }

        public override int GetParentResourceId()
        {
            return PlaylistId;
        }
    }
}

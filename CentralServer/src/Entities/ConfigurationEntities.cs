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
    public class TaskResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DefaultGraphic)]
    public class DefaultGraphic : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SoundFile)]
    public class SoundFile : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoFile)]
    public class VideoFile : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.FaceList)]
    public class FaceList : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Firmware)]
    public class Firmware : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Font)]
    public class FontResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Role)]
    public class Role : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Holiday)]
    public class Holiday : Resource
    {
        public DateTime Date { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.HolidayGroup)]
    public class HolidayGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Template)]
    public class Template : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateGroup)]
    public class TemplateGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateCategory)]
    public class TemplateCategory : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateFont)]
    public class TemplateFont : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateResource)]
    public class TemplateResource : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateVariable)]
    public class TemplateVariable : Resource
    {
        public string Value { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateSchedule)]
    public class TemplateSchedule : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateAssignmentGroup)]
    public class TemplateAssignmentGroup : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Campaign)]
    public class Campaign : Resource
    {
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Playlist)]
    public class Playlist : Resource
    {
    }

    /// <summary>
    /// Membership of a device in a device group.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceGroupAssignment)]
    public class DeviceGroupAssignment : CsObject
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
    public class Setting : CsObject
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A template placed on a resource.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.TemplateAssignment)]
    public class TemplateAssignment : CsObject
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
    public class TemplateItem : CsObject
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
    public class CampaignItem : CsObject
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
    public class PlaylistItem : CsObject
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

using System;
using System.Collections.Generic;
using ControlPanels.Managed;

namespace CentralServer
{
    /// <summary>
    /// The access control systems an access control configuration can link the server to.
    /// </summary>
    public enum AccessControlSystemType
    {
        Gallagher = 0,
        InnerRangeIntegriti = 1,
    }

    // An access control configuration links the server (its ParentId) to one access control
    // system. The system reports its definitions (actions, their parameters, statuses); the
    // configuration keeps the administrator's copy of them, edited on the definitions page.
    public partial class AccessControlConfig
    {
        public AccessControlSystemType SystemType { get; set; }

        /// <summary>
        /// The connection settings of the system (JSON), written by the page of its kind.
        /// </summary>
        public string Configuration { get; set; }

        public List<SecurityAction> Actions { get; set; } = new List<SecurityAction>();

        public List<SecurityActionParameter> Parameters { get; set; } = new List<SecurityActionParameter>();

        public List<SecurityActionParameterValue> ParameterValues { get; set; } = new List<SecurityActionParameterValue>();

        public List<SecurityStatus> Statuses { get; set; } = new List<SecurityStatus>();

        /// <summary>
        /// What the system last reported; null while the server has not received its definitions.
        /// </summary>
        public List<SecurityAction> ActionDefinitions { get; set; }

        public List<SecurityActionParameter> ParameterDefinitions { get; set; }

        public List<SecurityStatus> StatusDefinitions { get; set; }
    }

    // The doors, zones, partitions and outputs an access control system reports are resources the
    // client lists, places on maps and control panels, and picks in rules.
    public partial class DoorConfig : IResource
    {
        public string Title { get; set; }

        public ResourceType Type => ResourceType.Door;

        public int FolderId { get; set; }
    }

    public partial class SecurityZoneConfig : IResource
    {
        public string Title { get; set; }

        public ResourceType Type => ResourceType.Component;

        public int FolderId { get; set; }
    }

    public partial class SecurityPartitionConfig : IResource
    {
        public string Title { get; set; }

        public ResourceType Type => ResourceType.Component;

        public int FolderId { get; set; }
    }

    public partial class SecurityOutputConfig : IResource
    {
        public string Title { get; set; }

        public ResourceType Type => ResourceType.Component;

        public int FolderId { get; set; }
    }

    public partial class ControlPanel
    {
        public int PanelType { get; set; }
    }

    public partial class ControlPanelItem
    {
        /// <summary>
        /// The server object the item shows.
        /// </summary>
        public int ResourceId { get; set; }

        public ItemType Type { get; set; }
    }

    /// <summary>
    /// A door as the access control system names it.
    /// </summary>
    [Serializable]
    public class DoorRaw
    {
        public string SystemId { get; set; }

        public string Title { get; set; }
    }

    /// <summary>
    /// An event code of the access control system.
    /// </summary>
    [Serializable]
    public class AccessControlEventRaw
    {
        public string CodeString { get; set; }

        public string Description { get; set; }
    }
}

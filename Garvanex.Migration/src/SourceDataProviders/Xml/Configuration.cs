/*
 * Describes the layout of an exported server configuration for XmlSerializer: one wrapper element
 * per list, each named after its property, holding one element per item. XmlArrayItem sets the
 * element name of the items; Tasks, for example, holds Task elements. Every list starts empty, so
 * a file that leaves out a section still gives an empty list rather than null. Devices and
 * Warnings hold types from the source-object namespace, and the other lists hold the server's own
 * object types.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CentralServer;
using Garvanex.Migration.SourceObjects;

namespace Garvanex.Migration.SourceDataProviders.Xml
{
    /// <summary>
    /// An exported server configuration, the root element of the XML file the import reads.
    /// </summary>
    [XmlRoot("Configuration")]
    public class Configuration
    {
        /// <summary>
        /// The server the configuration was taken from.
        /// </summary>
        public Server Server { get; set; }

        /// <summary>
        /// Devices use the source-side SourceDevice type, while DeviceGroups uses the server's
        /// DeviceGroup.
        /// </summary>
        [XmlArrayItem("Device")]
        public List<SourceDevice> Devices { get; set; } = new List<SourceDevice>();

        [XmlArrayItem("DeviceGroup")]
        public List<DeviceGroup> DeviceGroups { get; set; } = new List<DeviceGroup>();

        [XmlArrayItem("Task")]
        public List<TaskResource> Tasks { get; set; } = new List<TaskResource>();

        [XmlArrayItem("DefaultGraphic")]
        public List<DefaultGraphic> DefaultGraphics { get; set; } = new List<DefaultGraphic>();

        [XmlArrayItem("SoundFile")]
        public List<SoundFile> SoundFiles { get; set; } = new List<SoundFile>();

        [XmlArrayItem("VideoFile")]
        public List<VideoFile> VideoFiles { get; set; } = new List<VideoFile>();

        [XmlArrayItem("FaceList")]
        public List<FaceList> FaceLists { get; set; } = new List<FaceList>();

        [XmlArrayItem("Firmware")]
        public List<Firmware> Firmwares { get; set; } = new List<Firmware>();

        [XmlArrayItem("UserGroup")]
        public List<UserGroup> UserGroups { get; set; } = new List<UserGroup>();

        [XmlArrayItem("User")]
        public List<User> Users { get; set; } = new List<User>();

        [XmlArrayItem("Permission")]
        public List<Permission> Permissions { get; set; } = new List<Permission>();

        /// <summary>
        /// Content of the file resources above.
        /// </summary>
        [XmlArrayItem("BinaryData")]
        public List<BinaryData> BinaryData { get; set; } = new List<BinaryData>();

        /// <summary>
        /// Notes carried in the export, read as SourceWarning items inside a Warnings element.
        /// </summary>
        [XmlArrayItem("Warning")]
        public List<SourceWarning> Warnings { get; set; } = new List<SourceWarning>();
    }
}

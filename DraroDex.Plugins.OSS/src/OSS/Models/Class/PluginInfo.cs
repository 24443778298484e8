/*
 * Serializable record with a numeric ID, two GUIDs, a payload in byte and string form, and an
 * integer DataType.
 */
using System;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable]
    public class PluginInfo
    {
        public long ID { get; set; }
        public Guid SettingID { get; set; }
        public Guid PluginID { get; set; }
        public byte[] BinaryData { get; set; }
        public string CharData { get; set; }
        public int DataType { get; set; }
    }
}

namespace Garvanex.Data
{
    /// <summary>
    /// Feature keys looked up in a device model's data dictionary.
    /// </summary>
    public static class DeviceModelFeature
    {
        public static readonly string ChannelEdge = "Channel_Edge";
        public static readonly string ChannelOnvif = "Channel_Onvif";
        public static readonly string ChannelRtsp = "Channel_Rtsp";
        public static readonly string ChannelVideoFile = "Channel_VideoFile";
        /// <summary>
        /// The field name says Rstp while the value says Rtsp; refer to it by the field name.
        /// </summary>
        public static readonly string ChannelRstpDevice = "Channel_RtspDevice";
        public static readonly string ChannelWebPage = "Channel_WebPage";
        public static readonly string ChannelCrossLink = "Channel_CrossLink";
        public static readonly string ChannelVnc = "Channel_Vnc";
        public static readonly string ChannelEvents = "Channel_Events";
        /// <summary>
        /// The value under this key is read as the model's default port.
        /// </summary>
        public static readonly string DevicePort = "Device_Port";
        public static readonly string DeviceOnvif = "Device_Onvif";
        public static readonly string DeviceNoLoginName = "Device_NoLoginName";
        public static readonly string ChannelReplication = "Channel_Replication";
        public static readonly string ChannelFileBasedReplication = "Channel_FileBasedReplication";
        public static readonly string DevicePlugins = "Device_Plugins";
        public static readonly string DeviceMobotixVaxAlprOnvifPlugin = "Device_MobotixVaxAlprOnvifPlugin";
        public static readonly string DevicePanasonicAiRelayMapping = "Device_PanasonicAiRelayMapping";

        /// <summary>
        /// The model names a device model stands for, separated by ';'; a model without it stands
        /// for any model name its driver reports.
        /// </summary>
        public static readonly string DeviceModelNames = "Device_ModelNames";

        /// <summary>
        /// Whether a model name that device discovery reported fits the model with this data
        /// dictionary: any name when the dictionary lists no <see cref="DeviceModelNames"/>, else
        /// one of them (case ignored).
        /// </summary>
        public static bool CheckDeviceModelFilter(string modelName, System.Collections.Generic.IReadOnlyDictionary<string, string> dataDictionary)
        {
            if (!dataDictionary.TryGetValue(DeviceModelNames, out var names) || string.IsNullOrWhiteSpace(names))
                return true;

            foreach (var name in names.Split(';'))
            {
                if (string.Equals(name.Trim(), modelName, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }
    }
}

using System;
using System.Collections.Generic;

namespace VMSManagedDevices.Serialization.Data
{
    // Settings edited on the administration client's device and channel pages (web page, VNC,
    // video file, events, device plugins). Each is kept in the configuration blob of its device or
    // channel under the feature key named on it (see Garvanex.Data.DeviceModelFeature).

    /// <summary>
    /// Settings of a web-page channel, under the Channel_WebPage key.
    /// </summary>
    [Serializable]
    public class WebPageConfiguration
    {
        /// <summary>
        /// Address of the page; may hold the {HTTP_API_PORT} placeholder.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Navigation stays within the domain of <see cref="Address"/>.
        /// </summary>
        public bool LockDomain { get; set; }

        /// <summary>
        /// Certificate errors of the site are ignored.
        /// </summary>
        public bool IgnoreCertificateErrors { get; set; }

        /// <summary>
        /// The page may download files.
        /// </summary>
        public bool AllowDownloads { get; set; }

        /// <summary>
        /// The page may upload files.
        /// </summary>
        public bool AllowUploads { get; set; }

        /// <summary>
        /// The page may show alert boxes.
        /// </summary>
        public bool AllowAlertPopups { get; set; }

        /// <summary>
        /// The page may open other addresses in pop-up windows.
        /// </summary>
        public bool AllowUrlPopups { get; set; }

        /// <summary>
        /// The page opens in a tab of its own instead of a layout cell.
        /// </summary>
        public bool ShowInSeparateTab { get; set; }

        /// <summary>
        /// The page is left out of the monitoring client.
        /// </summary>
        public bool HideInMonitor { get; set; }
    }

    /// <summary>
    /// Settings of a VNC (cross-link) channel, under the Channel_Vnc key. The host and the
    /// password are those of the device.
    /// </summary>
    [Serializable]
    public class VncConfiguration
    {
        /// <summary>
        /// Port of the VNC server; null means the standard port 5900.
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// The operator sees the remote screen but sends no keyboard or mouse input.
        /// </summary>
        public bool ViewOnly { get; set; }
    }

    /// <summary>
    /// Settings of a channel that plays a video file, under the Channel_VideoFile key.
    /// </summary>
    [Serializable]
    public class VideoFileConfiguration
    {
        /// <summary>
        /// Path of the file on the recording server.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The file starts again from the beginning when it ends.
        /// </summary>
        public bool Loop { get; set; }
    }

    /// <summary>
    /// Events of a channel, under the Channel_Events key: the rules that turn the device's
    /// messages into events.
    /// </summary>
    [Serializable]
    public class EventsConfiguration
    {
        /// <summary>
        /// The message handlers of the channel.
        /// </summary>
        public List<MessageHandler> MessageHandlers { get; set; } = new List<MessageHandler>();
    }

    /// <summary>
    /// Settings of a device's ALPR ONVIF plugin, under the Device_MobotixVaxAlprOnvifPlugin key.
    /// </summary>
    [Serializable]
    public class MobotixVaxAlprOnvifPluginConfiguration
    {
        /// <summary>
        /// The plates the camera reads are taken as events.
        /// </summary>
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// One entry of a device's AI relay mapping: the relay the camera's analytics switch, and the
    /// channel whose event it raises.
    /// </summary>
    [Serializable]
    public class PanasonicAiRelayMappingItem
    {
        /// <summary>
        /// Number of the relay, from 1.
        /// </summary>
        public int RelayNumber { get; set; }

        /// <summary>
        /// Number of the device channel (<see cref="CentralServer.DeviceChannel.ChannelNumber"/>),
        /// from 1.
        /// </summary>
        public int ChannelNumber { get; set; }
    }

    /// <summary>
    /// A device's AI relay mapping, under the Device_PanasonicAiRelayMapping key.
    /// </summary>
    [Serializable]
    public class PanasonicAiRelayMappingConfiguration
    {
        /// <summary>
        /// The mapping, one entry per relay.
        /// </summary>
        public List<PanasonicAiRelayMappingItem> Items { get; set; } = new List<PanasonicAiRelayMappingItem>();
    }
}

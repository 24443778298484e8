using System;
using System.Collections.Generic;
using System.Linq;

namespace CentralServer
{
    /// <summary>
    /// The licence a server runs under: its kind, the features it grants and the channel slots per
    /// licence kind.
    /// </summary>
    [Serializable]
    public class License
    {
        public LicenseTypes Type { get; set; }

        public LicenseFeatures FeatureFlags { get; set; }

        public List<Feature> Features { get; set; } = new List<Feature>();

        /// <summary>
        /// Channels the licence allows per licence kind; a kind not listed has no slot.
        /// </summary>
        public Dictionary<ModelLicenses, int> ChannelSlots { get; set; } = new Dictionary<ModelLicenses, int>();

        public int GetChannelSlots(ModelLicenses license)
        {
            return ChannelSlots.TryGetValue(license, out var count) ? count : 0;
        }

        public int TotalChannelSlots => ChannelSlots.Values.Sum();
    }
}

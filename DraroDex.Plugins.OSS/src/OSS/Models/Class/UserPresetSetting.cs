/*
 * Groups a user's preset entries under a username; PresetData starts as an empty list.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class UserPresetSetting
    {
        public string Username { get; set; }
        public List<UserPresetData> PresetData { get; set; }
        public UserPresetSetting()
        {
            PresetData = new List<UserPresetData>();
        }

    }
}

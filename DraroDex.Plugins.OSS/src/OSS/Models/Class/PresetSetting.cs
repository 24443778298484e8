/*
 * Wraps a list of UserPresetSetting entries, which the constructor creates empty so it starts
 * non-null.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class PresetSetting
    {
        public List<UserPresetSetting> UserList { get; set; }

        public PresetSetting()
        {
            UserList = new List<UserPresetSetting>();
        }
    }
}

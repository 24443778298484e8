/*
 * Wraps a list of alarm preset settings, which the constructor starts empty so callers can add to
 * it at once.
 */
using DraroDex.Plugins.OSS.Domain.Classes;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class EventPresetSetting
    {
        public List<AlarmPresetSetting> UserList { get; set; }
        public EventPresetSetting()
        {
            this.UserList = new List<AlarmPresetSetting>();
        }
    }
}

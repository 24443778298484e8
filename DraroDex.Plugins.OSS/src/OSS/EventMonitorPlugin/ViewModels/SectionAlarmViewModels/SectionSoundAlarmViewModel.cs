/*
 * Builds the sound alarm filter list from a list of event type strings, turning five known types
 * into localized titles and keeping any other type string as its own display name. Each built item
 * starts unchecked, and the handlers are attached only after the list has been rebuilt. Presets
 * hold only the event type strings of the checked items. When a preset is restored or shown as a
 * tooltip, those strings are matched back against the current list.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionSoundAlarmViewModel : SectionAlarmEvent
    {
        private ConcurrentDictionary<string, List<AlarmEventItem>> _VehicleAlarmByServer =
            new ConcurrentDictionary<string, List<AlarmEventItem>>();

        public SectionSoundAlarmViewModel()
        {
            SectionEventType = SystemType.Sound;
        }

        /// <summary>
        /// Reuses the existing collection when there is one, so bindings to AlarmEventList stay
        /// valid; it is only created when null and is otherwise emptied before refilling.
        /// </summary>
        public void CreateSoundAlarmEvent(List<string> alarmEventTypes)
        {
            if (AlarmEventList == null)
            {
                AlarmEventList = new ObservableCollection<AlarmEventItem>();
            }

            AlarmEventList.Clear();
            foreach (string type in alarmEventTypes)
            {
                AlarmEventItem alarmEventItem = null;
                // For these five known types, the display name comes from resources while
                // EventItemValue keeps the raw type. For example, "yell" gets
                // Resources.SoundYellTitle as its name and "yell" as its value.
                if (type == "gunshot" || type == "glass break" || type == "vehicle horn" || type == "yell" ||
                    type == "audio detection")
                {
                    string name = string.Empty;

                    if ("gunshot".Equals(type))
                    {
                        name = Resources.SoundGunShotTitle;
                    }

                    if ("glass break".Equals(type))
                    {
                        name = Resources.SoundGlassBreakTitle;
                    }

                    if ("vehicle horn".Equals(type))
                    {
                        name = Resources.SoundVehicleHornTitle;
                    }

                    if ("yell".Equals(type))
                    {
                        name = Resources.SoundYellTitle;
                    }
                    if ("audio detection".Equals(type))
                    {
                        name = Resources.SoundAudioDetectionTitle;
                    }

                    // If the matching resource title is empty, no item is created, so that known
                    // type is left out of the list.
                    if (!string.IsNullOrEmpty(name))
                    {
                        alarmEventItem = new AlarmEventItem()
                        {
                            AlarmType = SystemType.Sound,
                            IsCheckedEvent = false,
                            EventItemName = name,
                            EventItemValue = type
                        };
                    }
                }
                else
                {
                    // Any type outside the known five is shown as-is, with the same string used as
                    // both name and value.
                    alarmEventItem = new AlarmEventItem()
                    {
                        AlarmType = SystemType.Sound,
                        IsCheckedEvent = false,
                        EventItemName = type,
                        EventItemValue = type
                    };
                }

                if (alarmEventItem != null)
                {
                    AlarmEventList.Add(alarmEventItem);
                }
            }

            // Runs after every item has been added, so the handlers cover the whole rebuilt list.
            AddHandlerForAlarmEventItem();
        }

        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }

        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }

        public void InitSoundAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
        }

        public void RestorePresetSoundSearch(SoundAlarmItemPreset soundAlarmPreset)
        {
            PresetFilterItemSelectionChanged(soundAlarmPreset.AlarmType);
        }

        public void AddNewPresetAlarmSoundSearch(AlarmPresetData alarmPresetData)
        {
            List<string> lstEventItemValue = new List<string>();
            // If the list is null or empty, the preset still gets a new empty list below, so it
            // stores no selected types.
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                alarmPresetData.SoundAlarmPreset.AlarmType.Clear();
                foreach (var eventItem in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    lstEventItemValue.Add(eventItem.EventItemValue);
                }
            }

            alarmPresetData.SoundAlarmPreset.AlarmType = lstEventItemValue;
        }

        /// <summary>
        /// Walks the preset's types in their stored order and joins the names of the matching
        /// items. For example, ["yell","gunshot"] gives "&lt;yell title&gt;, &lt;gunshot
        /// title&gt;". Types that are no longer in the list are dropped without notice, and nothing
        /// is returned when the list is empty.
        /// </summary>
        public string SetTooltipAlarmSoundPresetSetting(SoundAlarmItemPreset soundAlarmPreset)
        {
            var eventName = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (var itemValue in soundAlarmPreset.AlarmType)
                {
                    foreach (var eventItem in AlarmEventList)
                    {
                        if (itemValue == eventItem.EventItemValue)
                        {
                            eventName.Add(eventItem.EventItemName);
                        }
                    }
                }
            }

            return string.Join(", ", eventName);
        }
    }
}

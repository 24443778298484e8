/*
 * Builds the AIVMD section's checkable alarm list from the event type names and analytics objects
 * a caller passes in, and leaves it to SectionAlarmEvent to mirror checked items into filter
 * items. CreateAIVMDAlarmEvent has to run first. Saving a preset reads the checked items'
 * EventItemValue, and restoring a preset or building its tooltip looks items up by that same
 * value. Items are listed in three groups: detection types first, then the human, vehicle and
 * bicycle object types, then other labels.
 */
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    public class SectionAIVMDAlarmViewModel : SectionAlarmEvent
    {
        public SectionAIVMDAlarmViewModel()
        {
            // This value is handed to OnHandleRefreshBorderBrush listeners, so they can tell which
            // section asked for a border redraw.
            SectionEventType = Constants.SystemType.Aivmd;
        }

        /// <summary>
        /// Replaces the whole alarm list on each call, then subscribes the new items and rebuilds
        /// the filter items from them.
        /// </summary>
        public void CreateAIVMDAlarmEvent(List<string> alarmEventTypes, List<AIVMDObject> aivmdObjects)
        {
            // With no event types the method returns before touching anything, so the object types
            // and labels are ignored too and the previous list stays.
            if (alarmEventTypes == null)
            {
                return;
            }
            AlarmEventList = new System.Collections.ObjectModel.ObservableCollection<AlarmEventItem>();
            //create for AlarmEvent
            foreach (var alarmEventType in alarmEventTypes)
            {
                AlarmEventItem alarmEventItem = null;
                // Only these four values get a localized title; any other event type string is
                // shown exactly as received.
                if (alarmEventType == "intruder detection" || alarmEventType == "loitering detection" || alarmEventType == "cross line detection" || alarmEventType == "direction detection")
                {
                    var eventItemName = string.Empty;
                    if (alarmEventType.Equals("intruder detection"))
                    {
                        eventItemName = Resources.AIVMDIntruderDetectionTitle;
                    }
                    else if (alarmEventType.Equals("loitering detection"))
                    {
                        eventItemName = Resources.AIVMDLoiteringDetectionTitle;
                    }
                    else if (alarmEventType.Equals("cross line detection"))
                    {
                        eventItemName = Resources.AIVMDCrossLineDetecitonTitle;
                    }
                    else if (alarmEventType.Equals("direction detection"))
                    {
                        eventItemName = Resources.AIVMDDirectionDectectionTitle;
                    }

                    // The name is empty only when the resource string is empty, and in that case
                    // no item is added for this type.
                    if (!string.IsNullOrEmpty(eventItemName))
                    {
                        alarmEventItem = new AlarmEventItem()
                        {
                            AlarmType = Constants.SystemType.Aivmd,
                            IsCheckedEvent = false,
                            EventItemName = eventItemName,
                            EventItemValue = alarmEventType
                        };
                    }
                }
                else
                {
                    // For an unknown type the raw string is both the visible name and the value
                    // that presets store and match on.
                    alarmEventItem = new AlarmEventItem()
                    {
                        AlarmType = Constants.SystemType.Aivmd,
                        IsCheckedEvent = false,
                        EventItemName = alarmEventType,
                        EventItemValue = alarmEventType
                    };
                }

                if (alarmEventItem != null)
                {
                    AlarmEventList.Add(alarmEventItem);
                }
            }

            //create for ObjectAppearance
            if (aivmdObjects != null)
            {
                var otherLabels = new List<string>();
                var objectTypes = new List<string>();

                foreach (var aivmdObject in aivmdObjects)
                {
                    // Object types and other labels are collected independently: an object may
                    // carry either one without the other.
                    if (aivmdObject.OtherLabels != null)
                    {
                        // Each object may hold several label groups; all their names are flattened
                        // into one list before duplicates are removed.
                        var labels = aivmdObject.OtherLabels.SelectMany(x => x.LabelNames).ToList();
                        otherLabels.AddRange(labels);
                    }
                    if (aivmdObject.ObjectTypes != null)
                    {
                        objectTypes.AddRange(aivmdObject.ObjectTypes);
                    }
                }
                // Collapses duplicates by lower-cased key, keeps the first spelling seen, then
                // sorts. For example, "Human", "human", "Car" becomes "Car", "Human".
                objectTypes = objectTypes.GroupBy(x => new UniqueCaseInsensitiveString<string>(x.ToLower())).Select(x => x.FirstOrDefault()).OrderBy(x => x).ToList();

                if (objectTypes != null && objectTypes.Any())
                {
                    // The checks ignore case and run in a fixed order, so items always appear as
                    // human, vehicle, bicycle no matter how the list sorted. Types other than
                    // these three produce no item.
                    if (objectTypes.Any(x => "human".Equals(x.ToLower())))
                    {
                        AlarmEventList.Add(new AlarmEventItem()
                        {
                            AlarmType = Constants.SystemType.ObjectType,
                            IsCheckedEvent = false,
                            EventItemName = Resources.AIVMDHumanDetectionTitle,
                            EventItemValue = "human"
                        }
                        );
                    }
                    if (objectTypes.Any(x => "vehicle".Equals(x.ToLower())))
                    {
                        AlarmEventList.Add(new AlarmEventItem()
                        {
                            AlarmType = Constants.SystemType.ObjectType,
                            IsCheckedEvent = false,
                            EventItemName = Resources.AIVMDVehicleDetectionTitle,
                            EventItemValue = "vehicle"
                        }
                        );
                    }
                    if (objectTypes.Any(x => "bicycle".Equals(x.ToLower())))
                    {
                        AlarmEventList.Add(new AlarmEventItem()
                        {
                            AlarmType = Constants.SystemType.ObjectType,
                            IsCheckedEvent = false,
                            EventItemName = Resources.AIVMDBicycleDetectionTitle,
                            EventItemValue = "bicycle"
                        }
                        );
                    }
                }

                // Unlike object types, every distinct label becomes its own item, with the label
                // text as both name and value, in sorted order.
                otherLabels = otherLabels.GroupBy(x => new UniqueCaseInsensitiveString<string>(x.ToLower())).Select(x => x.FirstOrDefault()).OrderBy(x => x).ToList();

                if (otherLabels != null && otherLabels.Any())
                {
                    foreach (var otherlabel in otherLabels)
                    {
                        AlarmEventList.Add(new AlarmEventItem()
                        {
                            AlarmType = Constants.SystemType.OtherLabel,
                            IsCheckedEvent = false,
                            EventItemName = otherlabel,
                            EventItemValue = otherlabel
                        });

                    }
                }
            }

            // Runs last, so the subscriptions and the rebuilt filter list cover every item added
            // above.
            AddHandlerForAlarmEventItem();
        }

        /// <summary>
        /// Clears the given filter item's selection and unchecks the matching alarm items through
        /// the base class.
        /// </summary>
        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            ClearFilterDataItem(filterDataItem);
        }

        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }

        /// <summary>
        /// Re-subscribes the current items and rebuilds the filter list without recreating the
        /// alarm items.
        /// </summary>
        public void InitAIVMDAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
        }

        /// <summary>
        /// Checks exactly the items whose value or list id is in the preset, and unchecks all the
        /// rest.
        /// </summary>
        public void RestorePresetAIVMDSearch(AIVMDAlarmItemPreset aIVMDAlarmPreset)
        {
            PresetFilterItemSelectionChanged(aIVMDAlarmPreset.AlarmType);
        }

        /// <summary>
        /// Stores the EventItemValue of every checked item in the preset. When the list is empty,
        /// the preset still gets a fresh empty list.
        /// </summary>
        internal void AddNewPresetAlarmAIVMDSearch(AlarmPresetData alarmPresetData)
        {
            var matchingListId = new System.Collections.Generic.List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                // The old list is cleared before it is replaced by the new one below.
                alarmPresetData.AIVMDAlarmPreset.AlarmType.Clear();
                matchingListId.AddRange(AlarmEventList.Where(a => a.IsCheckedEvent).ToList().Cast<AlarmEventItem>().Select(alarmItem => alarmItem.EventItemValue));
            }
            alarmPresetData.AIVMDAlarmPreset.AlarmType = matchingListId;
        }

        public string SetTooltipAlarmAIVMDPresetSetting(AIVMDAlarmItemPreset aivmdAlarmPreset)
        {
            var aivmdAlarmList = new List<string>();
            var aivmdObjList = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {

                // Preset values are matched against EventItemValue. A value shared by items of
                // different kinds adds each of their names, and a value with no matching item adds
                // nothing.
                foreach (var type in aivmdAlarmPreset.AlarmType)
                {
                    foreach (var alarmEvent in AlarmEventList)
                    {
                        if (alarmEvent.EventItemValue == type)
                        {
                            // Detection items go on the first line; object type and other label
                            // items go on the second.
                            if (alarmEvent.AlarmType.Equals(Constants.SystemType.Aivmd))
                            {
                                aivmdAlarmList.Add(alarmEvent.EventItemName);
                            }
                            else
                            {
                                aivmdObjList.Add(alarmEvent.EventItemName);
                            }
                        }
                    }
                }
            }

            var tooltip = new System.Text.StringBuilder();
            if (aivmdAlarmList.Any())
            {
                // AppendLine ends this line, so when both lists are present the object types start
                // on a new line, e.g. "<DetectedType>: Intruder\n<ObjectType>: Human". With
                // neither present the result is an empty string.
                tooltip.AppendLine(Resources.DetectedType + ": " + string.Join(", ", aivmdAlarmList));
            }
            if (aivmdObjList.Any())
            {
                tooltip.Append(Resources.AIVMDObjectType + ": " + string.Join(", ", aivmdObjList));
            }
            return tooltip.ToString();
        }

        /// <summary>
        /// This flag belongs to this class only, separate from the base class's private flag of the
        /// same name.
        /// </summary>
        private bool _DisposedValue; // To detect redundant calls

        /// <summary>
        /// Only sets the flag; the alarm items, filter items and handlers are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

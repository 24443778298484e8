/*
 * Builds one alarm list item for an AIVMD alarm from a search result. It maps the alarm name to a
 * localized title, copies the event type, category and thumbnail key, and composes a multi-line
 * Details text of object type, detection area and score. Any exception is logged and gives null
 * instead of an item.
 */
using DraroDex.Plugins.OSS.Common;
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public class AIVmdAlarmViewModel : AlarmItemViewModel
	{
		
		/// <summary>
		/// Returns the new view model typed as object, or null if any step throws, so callers must
		/// check for null before using it.
		/// </summary>
		public static object CreateAlarmPastEventTab(Constants.SystemType eventType, DraroDex.Plugins.OSS.Domain.Response.AlarmResponse.AlarmItemResult alarmSearch, global::System.DateTime alarmDefaultDate)
		{
			AIVmdAlarmViewModel aIVmdAlarmViewModel = new AIVmdAlarmViewModel();
			object result;
			try
			{
				aIVmdAlarmViewModel.DateItem = alarmDefaultDate;
				string alarmName = alarmSearch.AlarmName;
				// Only these four exact, case-sensitive names get a title; any other name leaves
				// EventName null.
				if (alarmName == "Intruder")
				{
					aIVmdAlarmViewModel.EventName = Properties.Resources.AIVMDIntruderDetectionTitle;
				}
				else
				{
					if (alarmName == "Loitering")
					{
						aIVmdAlarmViewModel.EventName = Properties.Resources.AIVMDLoiteringDetectionTitle;
					}
					else
					{
						if (alarmName == "Cross Line")
						{
							aIVmdAlarmViewModel.EventName = Properties.Resources.AIVMDCrossLineDetecitonTitle;
						}
						else
						{
							if (alarmName == "Direction")
							{
								aIVmdAlarmViewModel.EventName = Properties.Resources.AIVMDDirectionDectectionTitle;
							}
						}
					}
				}
				aIVmdAlarmViewModel.EventType = eventType;
				aIVmdAlarmViewModel.AlarmCategory = alarmSearch.AlarmType;
				aIVmdAlarmViewModel.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;

				// These alarms carry no registered image, so the registered-image flags are put
				// into their empty state.
				aIVmdAlarmViewModel.IsRegisteredImage = false;
				aIVmdAlarmViewModel.IsRegisteredFeature = false;
				aIVmdAlarmViewModel.IsRegisteredImageEmpty = true;
				aIVmdAlarmViewModel.ObjectType = string.Empty;

				global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();

				if (alarmSearch.AIVMD != null)
				{
					// When the detected object is "others" in any letter case and a custom label
					// exists, the label is shown instead. Otherwise DetectObject is used as is,
					// even if it is empty. Without AIVMD data the object-type line is left out and
					// Details starts with the area line.
					if (!string.IsNullOrEmpty(alarmSearch.AIVMD.DetectObject) && "others".Equals(alarmSearch.AIVMD.DetectObject.ToLower()) && !string.IsNullOrEmpty(alarmSearch.AIVMD.OtherLabel))
					{
						aIVmdAlarmViewModel.ObjectType = alarmSearch.AIVMD.OtherLabel;
						stringBuilder.Append(string.Format("{0}: {1}", Properties.Resources.AIVMDObjectType, alarmSearch.AIVMD.OtherLabel + global::System.Environment.NewLine));
					}
					else
					{
						aIVmdAlarmViewModel.ObjectType = alarmSearch.AIVMD.DetectObject;
						stringBuilder.Append(string.Format("{0}: {1}", Properties.Resources.AIVMDObjectType, alarmSearch.AIVMD.DetectObject + global::System.Environment.NewLine));
					}
				}
				stringBuilder.Append(string.Format("{0}: {1}", Properties.Resources.AIVMDDectionAreaTitle, alarmSearch.AreaID));
				// Likelihood arrives as a fraction: 0.873 becomes 87.3 and is shown rounded as
				// 87%. A zero, negative or missing likelihood shows the not-available text
				// instead.
				double likelihoodPercent = 0.0;
				if (alarmSearch.AIVMD != null && alarmSearch.AIVMD.Likelihood > 0.0)
				{
					likelihoodPercent = alarmSearch.AIVMD.Likelihood * 100.0;
				}
				if (0.0 < likelihoodPercent)
				{
					stringBuilder.Append(string.Format("{0}{1}: {2}", global::System.Environment.NewLine, Properties.Resources.DetectedScore, string.Format("{0}%", global::System.Math.Round(likelihoodPercent))));
				}
				else
				{
					stringBuilder.Append(string.Format("{0}{1}: {2}", global::System.Environment.NewLine, Properties.Resources.DetectedScore, Properties.Resources.NotAvailable));
				}
				aIVmdAlarmViewModel.Details = stringBuilder.ToString();
				result = aIVmdAlarmViewModel;
			}
			catch (global::System.Exception ex)
			{
				Utilities.WriteLogException(ex.Message, global::System.Reflection.MethodBase.GetCurrentMethod().Name);
				result = null;
			}
			return result;
		}

		public AIVmdAlarmViewModel()
		{
		}
	}
}

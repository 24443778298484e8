/*
 * Represents one sound-detection alarm in the past-event results. CreateAlarmPastEventTab maps the
 * alarm name to a localized title, copies the category and thumbnail key, marks the item as having
 * no registered image, and formats the level and threshold into Details when audio data is
 * present. Dispose only records that it ran.
 */
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System;
using System.Reflection;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public class SoundAlarmViewModel : AlarmItemViewModel
	{
		/// <summary>
		/// Names outside the five listed cases leave EventName unset. The name match is exact and
		/// case-sensitive, so "gunshot" gets no title. Any exception is logged and null is
		/// returned.
		/// </summary>
		public static object CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
		{
			SoundAlarmViewModel alarm = new SoundAlarmViewModel();
			try
			{
				alarm.DateItem = alarmDefaultDate;
				switch (alarmSearch.AlarmName)
				{
				case "Gunshot":
					alarm.EventName = Resources.SoundGunShotTitle;
					break;
				case "Glass Break":
					alarm.EventName = Resources.SoundGlassBreakTitle;
					break;
				case "Vehicle horn":
					alarm.EventName = Resources.SoundVehicleHornTitle;
					break;
				case "Yell":
					alarm.EventName = Resources.SoundYellTitle;
					break;
				case "Audio detection":
					alarm.EventName = Resources.SoundAudioDetectionTitle;
					break;
				}
				alarm.EventType = eventType;
				alarm.AlarmCategory = alarmSearch.AlarmType;
				alarm.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
				alarm.IsRegisteredImage = false;
				alarm.IsRegisteredFeature = false;
				alarm.IsRegisteredImageEmpty = true;
				if (alarmSearch.AudioDetect != null)
				{
					// Level 72 and threshold 60 give "<level label>: 72 ", a newline, then
					// "<threshold label>: 60".
					alarm.Details = string.Format("{0}: {1} {2}{3}: {4}", new object[]
					{
						Resources.LevelTitle,
						alarmSearch.AudioDetect.Level,
						Environment.NewLine,
						Resources.ThresholdTitle,
						alarmSearch.AudioDetect.Threshold
					});
				}
				return alarm;
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// Holds nothing to release, so it only sets the flag.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
				this._DisposedValue = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		private bool _DisposedValue;
	}
}

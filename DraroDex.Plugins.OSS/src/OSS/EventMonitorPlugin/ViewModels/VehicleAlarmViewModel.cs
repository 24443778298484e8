/*
 * Represents one vehicle alarm in the past-event results. CreateAlarmPastEventTab builds an item
 * from a search result, copying the date, thumbnail key, matching list and registered thumbnail.
 * SetDetailVehicleAlarmItem later adds the remarks text and matching list name from a detailed
 * event item through CreateDetailAlarmItem, and marks the item as feature-registered. Dispose
 * clears the attribute list once.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public class VehicleAlarmViewModel : AlarmItemViewModel
	{
		public bool IsOpenResearchPopup
		{
			get
			{
				return this._IsOpenResearchPopup;
			}
			set
			{
				this._IsOpenResearchPopup = value;
				base.OnPropertyChanged("IsOpenResearchPopup");
			}
		}

		public bool IsAllowResearchVehicleOption2
		{
			get
			{
				return this._IsAllowResearchVehicleOption2;
			}
			set
			{
				this._IsAllowResearchVehicleOption2 = value;
				base.OnPropertyChanged("IsAllowResearchVehicleOption2");
			}
		}

		public List<HighScoreAttribute> VehicleAttributes { get; set; }

		public VehicleAlarmViewModel()
		{
			this._IsOpenResearchPopup = false;
			this._IsAllowResearchVehicleOption2 = false;
			this.VehicleAttributes = new List<HighScoreAttribute>();
		}

		/// <summary>
		/// Returns object, or null if any step throws. For example, a null alarmSearch fails on the
		/// thumbnail read, the error is logged and null is returned. Unlike the people variant, it
		/// stores the registered thumbnail in Base64Registered.
		/// </summary>
		public static object CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
		{
			VehicleAlarmViewModel alarm = new VehicleAlarmViewModel();
			try
			{
				alarm.DateItem = alarmDefaultDate;
				alarm.EventName = Resources.VehicleEventControlTitle;
				alarm.EventType = eventType;
				alarm.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
				alarm.MatchingListId = alarmSearch.MatchingListId;
				alarm.Base64Registered = alarmSearch.RegisteredThumbnail;
				return alarm;
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// Acts on the alarmItem argument rather than this instance. A null or non-vehicle event
		/// item leaves it untouched. If the detail cannot be built, Details keeps its old value
		/// while the list name and registration flags are still set.
		/// </summary>
		public void SetDetailVehicleAlarmItem(VehicleAlarmViewModel alarmItem, AlarmEventItem vehicleDetailAlarmItem)
		{
			if (vehicleDetailAlarmItem != null)
			{
				if (vehicleDetailAlarmItem is VehicleAlarmEventItem)
				{
					VehicleAlarmEventItem vehicleAlarmEventItem = vehicleDetailAlarmItem as VehicleAlarmEventItem;
					if (vehicleAlarmEventItem != null)
					{
						DetailMatching detailAlarmItem = alarmItem.CreateDetailAlarmItem(vehicleAlarmEventItem);
						if (detailAlarmItem != null)
						{
							alarmItem.Details = detailAlarmItem.DetailString;
						}
						alarmItem.RegisteredText = vehicleAlarmEventItem.MatchingListName;
						alarmItem.IsRegisteredImage = false;
						alarmItem.IsRegisteredFeature = true;
						alarmItem.IsRegisteredImageEmpty = false;
					}
				}
			}
		}

		/// <summary>
		/// A null item returns null, and so does an exception, after it is logged. Otherwise it
		/// pairs the matching list id with "&lt;remarks label&gt;: " and the remarks, so Remarks
		/// "red sedan" gives "&lt;remarks label&gt;: red sedan".
		/// </summary>
		public DetailMatching CreateDetailAlarmItem(AlarmEventItem item)
		{
			DetailMatching detailAlarmModel = null;
			try
			{
				if (item == null)
				{
					return detailAlarmModel;
				}
				detailAlarmModel = new DetailMatching();
				detailAlarmModel.MatchingListID = item.MatchingListId;
				detailAlarmModel.DetailString = string.Format("{0}: {1}", Resources.DisplayTextRemarks, item.Remarks);
				return detailAlarmModel;
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// VehicleAttributes is cleared and nulled only when disposing is true. The flag is set
		/// either way, so a later call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
				if (disposing && this.VehicleAttributes != null)
				{
					this.VehicleAttributes.Clear();
					this.VehicleAttributes = null;
				}
				this._DisposedValue = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		private bool _IsOpenResearchPopup;

		private bool _IsAllowResearchVehicleOption2;

		private bool _DisposedValue;
	}
}

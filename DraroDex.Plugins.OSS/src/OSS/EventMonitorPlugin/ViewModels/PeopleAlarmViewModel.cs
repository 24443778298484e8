/*
 * Represents one people-detection alarm in the past-event results. CreateAlarmPastEventTab builds
 * an item from a search result, copying the date, thumbnail key, matching list and, when people
 * data is present, the object id. SetDetailPeopleAlarmItem later fills in the remarks text and
 * matching list name from a detailed event item through CreateDetailAlarmItem, and marks the item
 * as feature-registered. Dispose clears the attribute list once.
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
	public class PeopleAlarmViewModel : AlarmItemViewModel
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

		public bool IsAllowResearchPeopleOption2
		{
			get
			{
				return this._IsAllowResearchPeopleOption2;
			}
			set
			{
				this._IsAllowResearchPeopleOption2 = value;
				base.OnPropertyChanged("IsAllowResearchPeopleOption2");
			}
		}

		public bool IsAllowResearchPeopleOption1
		{
			get
			{
				return this._IsAllowResearchPeopleOption1;
			}
			set
			{
				this._IsAllowResearchPeopleOption1 = value;
				base.OnPropertyChanged("IsAllowResearchPeopleOption1");
			}
		}

		public PeopleAlarmViewModel()
		{
			this._IsOpenResearchPopup = false;
			this._IsAllowResearchPeopleOption2 = false;
			this.PeopleAttributes = new List<HighScoreAttribute>();
		}

		/// <summary>
		/// Returns object, or null if any step throws. For example, a null alarmSearch fails on the
		/// thumbnail read, the error is logged and null is returned. ObjectID stays null when the
		/// result carries no people data.
		/// </summary>
		public static object CreateAlarmPastEventTab(Constants.SystemType eventType, AlarmItemResult alarmSearch, DateTime alarmDefaultDate)
		{
			PeopleAlarmViewModel alarm = new PeopleAlarmViewModel();
			try
			{
				alarm.DateItem = alarmDefaultDate;
				alarm.EventName = Resources.PeopleEventControlTitle;
				alarm.EventType = eventType;
				alarm.DetectedThumbnailKey = alarmSearch.DetectedThumbnail;
				alarm.MatchingListId = alarmSearch.MatchingListId;
				var peopleSearch = alarmSearch.People;
				alarm.ObjectID = ((peopleSearch != null) ? peopleSearch.ObjectID : null);
				return alarm;
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// Works on the alarmItem argument, not on this instance. A null or non-people event item
		/// leaves that item unchanged. When the detail cannot be built, Details is left as it was,
		/// but the list name and flags are still set.
		/// </summary>
		public void SetDetailPeopleAlarmItem(PeopleAlarmViewModel alarmItem, AlarmEventItem peopleDetailAlarmItem)
		{
			if (peopleDetailAlarmItem != null)
			{
				if (peopleDetailAlarmItem is PeopleAlarmEventItem)
				{
					PeopleAlarmEventItem peopleAlarmEventItem = peopleDetailAlarmItem as PeopleAlarmEventItem;
					if (peopleAlarmEventItem != null)
					{
						DetailMatching detailAlarmItem = alarmItem.CreateDetailAlarmItem(peopleAlarmEventItem);
						if (detailAlarmItem != null)
						{
							alarmItem.Details = detailAlarmItem.DetailString;
						}
						alarmItem.RegisteredText = peopleAlarmEventItem.MatchingListName;
						alarmItem.IsRegisteredImage = false;
						alarmItem.IsRegisteredFeature = true;
						alarmItem.IsRegisteredImageEmpty = false;
					}
				}
			}
		}

		/// <summary>
		/// A null item returns null, and so does any exception, after it is logged. Otherwise the
		/// detail is the remarks label, a colon and the remarks: Remarks "blue coat" gives
		/// "&lt;remarks label&gt;: blue coat".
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
		/// The attribute list is released only when disposing is true. The flag is set either way,
		/// so a later Dispose(true) will not clear the list.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
				if (disposing && this.PeopleAttributes != null)
				{
					this.PeopleAttributes.Clear();
					this.PeopleAttributes = null;
				}
				this._DisposedValue = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		private bool _IsOpenResearchPopup;

		private bool _IsAllowResearchPeopleOption2;

		private bool _IsAllowResearchPeopleOption1;

		/// <summary>
		/// Starts as an empty list and becomes null after Dispose(true).
		/// </summary>
		public List<HighScoreAttribute> PeopleAttributes { get; set; }

		private bool _DisposedValue;
	}
}

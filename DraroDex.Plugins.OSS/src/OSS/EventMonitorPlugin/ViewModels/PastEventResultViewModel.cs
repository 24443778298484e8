/*
 * Backs the past-event results panel with the result collections, counts, display-mode choices and
 * export flags, and raises a change notification from each bound property setter. It performs no
 * searches itself. The load-more command, scroll changes and the search button are turned into
 * events, and subscribers run the actual query. The search-button event is raised only after
 * IsLoaded is set. ExportHtml writes the current AlarmResults to an HTML report on a worker task.
 * The research-popup methods open or close the popup on the selected item only when it is a people
 * alarm.
 */
using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Common.Utitlity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Constants = DraroDex.Plugins.OSS.Common.Constants;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Domain.Models;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	/// <summary>
	/// AlarmItemSelected and OnPropertyChanged are inherited from AlarmParam, since this class
	/// declares neither.
	/// </summary>
	public class PastEventResultViewModel : AlarmParam
	{
		/// <summary>
		/// Raised with the DataGrid passed to the load-more command. The subscriber is expected to
		/// fetch the next page.
		/// </summary>
		public event PastEventResultViewModel.OnHandleSearchAlarmByLoadMoreButtonEventHandler OnHandleSearchAlarmByLoadMoreButton;

		public event PastEventResultViewModel.OnHandleSearchAlarmByScrollChangedEventHandler OnHandleSearchAlarmByScrollChanged;

		public event PastEventResultViewModel.OnHandleSearchAlarmBySearchButtonEventHandler OnHandleSearchAlarmBySearchButton;

		/// <summary>
		/// _AlarmResults has no initializer, so both result collections are always created here.
		/// ClonedAlarmResults is created only inside that branch. The mode list gets List first and
		/// Timeline second, so selecting index 0 starts in List mode with the timeline hidden.
		/// </summary>
		public PastEventResultViewModel(PastEventFilterSectionViewModel viewModel)
		{
			if (this._AlarmResults == null)
			{
				this._AlarmResults = new ObservableCollection<AlarmItemViewModel>();
				this.ClonedAlarmResults = new ObservableCollection<AlarmItemViewModel>();
			}
			this._PastEventFilterSectionViewModel = viewModel;
			this.ResultCount = 0;
			this.TotalResultCount = 0;
			// DraroDexFactory.CurrentUser must be set before construction. The name is captured
			// once here and later written into the export header.
			this._CurrentLoginUser = DraroDexFactory.CurrentUser.UserName;
			// Overrides the field initializer's true, so the centered search button starts hidden.
			this._ShowSearchButtonCenter = false;
			this.IsActiveTimeline = Visibility.Collapsed;
			this._IsOpenResearchPopup = false;
			if (this.ListModeDisplayItems == null)
			{
				this.ListModeDisplayItems = new ObservableCollection<ModeDisplayItem>();
			}
			this.ListModeDisplayItems.Add(new ModeDisplayItem
			{
				ModeDisplayText = string.Format("{0}", Resources.DisplayItemList),
				ModeDisplayType = Constants.ModeDisplayType.List
			});
			this.ListModeDisplayItems.Add(new ModeDisplayItem
			{
				ModeDisplayText = string.Format("{0}", Resources.DisplayItemTimeline),
				ModeDisplayType = Constants.ModeDisplayType.TimeLine
			});
			this.ModeDisplayItemSelected = this.ListModeDisplayItems[0];
			this.IsActiveTimeline = Visibility.Collapsed;
			// The command can always execute. Its parameter is expected to be the results
			// DataGrid, which SearchAlarmByLoadMoreButton casts.
			this.LoadMoreResultSearchCommand = new RelayCommand<object>(delegate(object param)
			{
				return true;
			}, delegate(object param)
			{
				this.SearchAlarmByLoadMoreButton(param);
			});
		}

		public ICommand LoadMoreResultSearchCommand { get; set; }

		public ObservableCollection<AlarmItemViewModel> AlarmResults
		{
			get
			{
				return this._AlarmResults;
			}
			set
			{
				this._AlarmResults = value;
				base.OnPropertyChanged("AlarmResults");
			}
		}

		public int ResultCount
		{
			get
			{
				return this._ResultCount;
			}
			set
			{
				this._ResultCount = value;
				base.OnPropertyChanged("ResultCount");
			}
		}

		/// <summary>
		/// The getter ignores the stored value and returns the sum of the four category totals. For
		/// example, 120 AI + 30 LPR + 0 VCA + 5 access control reads as 155 whatever was assigned.
		/// Those totals raise no notification themselves, so assign this property after changing
		/// them to refresh bindings.
		/// </summary>
		public int TotalResultCount
		{
			get
			{
				return this.TotalAIAlarm + this.TotalLPREvent + this.TotalVCAEvent + this.TotalAccessControlAlarm;
			}
			set
			{
				this._TotalResultCount = value;
				base.OnPropertyChanged("TotalResultCount");
			}
		}

		public bool HasExportPermission
		{
			get
			{
				return this._HasExportPermission;
			}
			set
			{
				this._HasExportPermission = value;
				base.OnPropertyChanged("HasExportPermission");
			}
		}

		public bool IsDisplayLoadMoreButton
		{
			get
			{
				return this._IsDisplayLoadmoreButton;
			}
			set
			{
				this._IsDisplayLoadmoreButton = value;
				base.OnPropertyChanged("IsDisplayLoadMoreButton");
			}
		}

		public bool ShowSearchButtonCenter
		{
			get
			{
				return this._ShowSearchButtonCenter;
			}
			set
			{
				this._ShowSearchButtonCenter = value;
				base.OnPropertyChanged("ShowSearchButtonCenter");
			}
		}

		public string ResultSearchContent
		{
			get
			{
				return this._ResultSearchContent;
			}
			set
			{
				this._ResultSearchContent = value;
				base.OnPropertyChanged("ResultSearchContent");
			}
		}

		public FilterStatusViewModel FilterStatusModel
		{
			get
			{
				return this._FilterStatusModel;
			}
			set
			{
				this._FilterStatusModel = value;
				base.OnPropertyChanged("FilterStatusModel");
			}
		}

		public bool AllowExport
		{
			get
			{
				return this._AllowExport;
			}
			set
			{
				this._AllowExport = value;
				base.OnPropertyChanged("AllowExport");
			}
		}

		public Visibility IsActiveTimeline
		{
			get
			{
				return this._IsActiveTimeline;
			}
			set
			{
				this._IsActiveTimeline = value;
				base.OnPropertyChanged("IsActiveTimeline");
			}
		}

		public ModeDisplayItem ModeDisplayItemSelected
		{
			get
			{
				return this._ModeDisplayItemSelected;
			}
			set
			{
				this._ModeDisplayItemSelected = value;
				base.OnPropertyChanged("ModeDisplayItemSelected");
			}
		}

		public ObservableCollection<ModeDisplayItem> ListModeDisplayItems
		{
			get
			{
				return this._ListModeDisplayItems;
			}
			set
			{
				this._ListModeDisplayItems = value;
				base.OnPropertyChanged("ListModeDisplayItems");
			}
		}

		public Constants.ModeDisplayType ModeDisplayType
		{
			get
			{
				return this._ModeDisplayType;
			}
			set
			{
				this._ModeDisplayType = value;
				base.OnPropertyChanged("ModeDisplayType");
			}
		}

		public ObservableCollection<AICameraInfo> ListCamera
		{
			get
			{
				return this._ListCamera;
			}
			set
			{
				this._ListCamera = value;
				base.OnPropertyChanged("ListCamera");
			}
		}

		public ObservableCollection<TimeHeader> ListTimeHeader
		{
			get
			{
				return this._ListTimeHeader;
			}
			set
			{
				this._ListTimeHeader = value;
				base.OnPropertyChanged("ListTimeHeader");
			}
		}

		public ObservableCollection<AlarmItemViewModel> ListAlarmItemResult
		{
			get
			{
				return this._ListAlarmItemResult;
			}
			set
			{
				this._ListAlarmItemResult = value;
				base.OnPropertyChanged("ListAlarmItemResult");
			}
		}

		public int ModeDisplayIndex
		{
			get
			{
				return this._ModeDisplayIndex;
			}
			set
			{
				this._ModeDisplayIndex = value;
				base.OnPropertyChanged("ModeDisplayIndex");
			}
		}

		public bool IsEnabledDisplayMode
		{
			get
			{
				return this._IsEnabledDisplayMode;
			}
			set
			{
				this._IsEnabledDisplayMode = value;
				base.OnPropertyChanged("IsEnabledDisplayMode");
			}
		}

		/// <summary>
		/// These auto-properties raise no change notification, so bindings do not see later updates
		/// to them.
		/// </summary>
		public Constants.ModeDisplayType DisplayModeType { get; set; }

		public bool IsChangeDisplayMode { get; set; }

		/// <summary>
		/// Created together with _AlarmResults in the constructor and never replaced there.
		/// </summary>
		public ObservableCollection<AlarmItemViewModel> ClonedAlarmResults { get; set; }

		public ObservableCollection<AlarmlModel> ListAlarmModelResult
		{
			get
			{
				return this._ListAlarmModelResult;
			}
			set
			{
				this._ListAlarmModelResult = value;
				base.OnPropertyChanged("ListAlarmModelResult");
			}
		}

		public List<string> SelectedStatus { get; set; }

		public string ExportHtmlFilter { get; set; }

		public bool IsResultDataSuccess { get; set; }

		/// <summary>
		/// These four counts feed the TotalResultCount getter.
		/// </summary>
		public int TotalLPREvent { get; set; }

		public int TotalAIAlarm { get; set; }

		public int TotalVCAEvent { get; set; }

		public int TotalAccessControlAlarm { get; set; }

		public PastEventFilterSectionViewModel _PastEventFilterSectionViewModel { get; set; }

		public CameraSearchViewModel CameraSearchModel { get; set; }

		/// <summary>
		/// Gates SearchAlarmBySearchButton: search-button clicks are dropped until this is true.
		/// </summary>
		public bool IsLoaded { get; set; }

		public bool IsVisiblePlaybackPanel
		{
			get
			{
				return this._IsVisiblePlaybackPanel;
			}
			set
			{
				this._IsVisiblePlaybackPanel = value;
				base.OnPropertyChanged("IsVisiblePlaybackPanel");
			}
		}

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

		/// <summary>
		/// Copies the handler to a local so the null check and the call use the same delegate. A
		/// non-null argument that is not a DataGrid throws InvalidCastException before any handler
		/// runs, while null passes through.
		/// </summary>
		public void SearchAlarmByLoadMoreButton(object dataGrid)
		{
			PastEventResultViewModel.OnHandleSearchAlarmByLoadMoreButtonEventHandler onHandleSearchAlarmByLoadMoreButton = this.OnHandleSearchAlarmByLoadMoreButton;
			if (onHandleSearchAlarmByLoadMoreButton != null)
			{
				onHandleSearchAlarmByLoadMoreButton((DataGrid)dataGrid);
			}
		}

		/// <summary>
		/// Forwards the argument with no cast, unlike the load-more path.
		/// </summary>
		public void SearchAlarmByScrollChanged(object dataGrid)
		{
			PastEventResultViewModel.OnHandleSearchAlarmByScrollChangedEventHandler onHandleSearchAlarmByScrollChanged = this.OnHandleSearchAlarmByScrollChanged;
			if (onHandleSearchAlarmByScrollChanged != null)
			{
				onHandleSearchAlarmByScrollChanged(dataGrid);
			}
		}

		public void SearchAlarmBySearchButton()
		{
			bool isLoaded = this.IsLoaded;
			if (isLoaded)
			{
				PastEventResultViewModel.OnHandleSearchAlarmBySearchButtonEventHandler onHandleSearchAlarmBySearchButton = this.OnHandleSearchAlarmBySearchButton;
				if (onHandleSearchAlarmBySearchButton != null)
				{
					onHandleSearchAlarmBySearchButton();
				}
			}
		}

		/// <summary>
		/// Because the method is async void, callers cannot await it. A failure inside the worker
		/// task resurfaces at the await, where it is logged rather than thrown. Dictionary.Add
		/// throws if two header resource strings are equal, and that case is logged the same way.
		/// </summary>
		public async void ExportHtml(string fileName)
		{
			try
			{
				await Task.Run(delegate()
				{
					DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
					// Builds the culture's short date plus long time pattern, such as "M/d/yyyy
					// h:mm:ss tt" under en-US.
					string format = string.Intern(dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.LongTimePattern);
					Dictionary<string, string> htmlHeaderInfo = new Dictionary<string, string>();
					string totalResult;
					// Caps the shown total: 7421 becomes "5000+", while exactly 5000 stays "5000".
					if (this.TotalResultCount > 5000)
					{
						totalResult = 5000.ToString() + "+";
					}
					else
					{
						totalResult = this.TotalResultCount.ToString();
					}
					htmlHeaderInfo.Add(Resources.HtmlHeaderOutputDate, DateTime.Now.ToString(format));
					htmlHeaderInfo.Add(Resources.HtmlHeaderLoginUser, this._CurrentLoginUser);
					htmlHeaderInfo.Add(Resources.HtmlHeaderFilterCondition, this.ExportHtmlFilter);
					htmlHeaderInfo.Add(Resources.HtmlHeaderTotalResult, totalResult);
					htmlHeaderInfo.Add(Resources.HtmlHeaderDisplayedResult, this.ResultCount.ToString());
					ReportUtils.WriteEventAsHtml(fileName, htmlHeaderInfo, this.AlarmResults);
				});
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Casts the selected item only when it is a vehicle alarm and logs any exception. Nothing
		/// further is done with the cast item.
		/// </summary>
		public void ResearchVehicle()
		{
			try
			{
				if (this.AlarmItemSelected != null)
				{
					VehicleAlarmViewModel vehicleAlarmItem = null;
					if (this.AlarmItemSelected is VehicleAlarmViewModel)
					{
						vehicleAlarmItem = (VehicleAlarmViewModel)this.AlarmItemSelected;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Null selections and other alarm types are ignored. Only the selected people item's own
		/// popup flag changes, not this view model's IsOpenResearchPopup.
		/// </summary>
		public void OpenPeopleSearchOption()
		{
			if (this.AlarmItemSelected != null)
			{
				if (this.AlarmItemSelected is PeopleAlarmViewModel)
				{
					PeopleAlarmViewModel peopleAlarm = (PeopleAlarmViewModel)this.AlarmItemSelected;
					peopleAlarm.IsOpenResearchPopup = true;
				}
			}
		}

		public void ClosePeopleSearchOption()
		{
			if (this.AlarmItemSelected != null)
			{
				if (this.AlarmItemSelected is PeopleAlarmViewModel)
				{
					PeopleAlarmViewModel peopleAlarm = (PeopleAlarmViewModel)this.AlarmItemSelected;
					peopleAlarm.IsOpenResearchPopup = false;
				}
			}
		}

		private ObservableCollection<AlarmItemViewModel> _AlarmResults;

		private int _ResultCount;

		private int _TotalResultCount;

		private bool _HasExportPermission;

		private bool _IsDisplayLoadmoreButton;

		private string _ResultSearchContent;

		private FilterStatusViewModel _FilterStatusModel;

		private bool _AllowExport;

		private bool _ShowSearchButtonCenter = true;

		private Visibility _IsActiveTimeline;

		private ModeDisplayItem _ModeDisplayItemSelected;

		private ObservableCollection<ModeDisplayItem> _ListModeDisplayItems;

		private Constants.ModeDisplayType _ModeDisplayType;

		private ObservableCollection<AICameraInfo> _ListCamera;

		private ObservableCollection<TimeHeader> _ListTimeHeader;

		private ObservableCollection<AlarmItemViewModel> _ListAlarmItemResult;

		/// <summary>
		/// Starts at 1 even though the constructor selects the item at index 0.
		/// </summary>
		private int _ModeDisplayIndex = 1;

		private bool _IsEnabledDisplayMode;

		private ObservableCollection<AlarmlModel> _ListAlarmModelResult;

		private string _CurrentLoginUser;

		private bool _IsVisiblePlaybackPanel;

		private bool _IsOpenResearchPopup;

		public delegate void OnHandleSearchAlarmByLoadMoreButtonEventHandler(object dataGrid);

		public delegate void OnHandleSearchAlarmByScrollChangedEventHandler(object dataGrid);

		public delegate void OnHandleSearchAlarmBySearchButtonEventHandler();
	}
}

/*
 * Holds the bindable state of one alarm row in the event monitor. Most settable properties store a
 * backing field and raise a change notification by name, while a few auto-properties are plain
 * data with no notification. Editing Comment calls UpdateAlarm, which sends an alarm-check request
 * to the camera's AI servers one after another until one accepts, then updates Status from the
 * command sent. Read-only properties derive values from CameraInfo, EventType and the thumbnail
 * response. Dispose clears the held references and disposes CameraInfo, and AlarmFaceDetails holds
 * the face thumbnail keys.
 */
using DraroDex.Plugins.OSS.Common;
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	/// <summary>
	/// Base for specific alarm kinds such as AIVmdAlarmViewModel; its Dispose also disposes the
	/// assigned CameraInfo.
	/// </summary>
	public class AlarmItemViewModel : DraroDex.Plugins.OSS.ViewModels.ViewModelBase, global::System.IDisposable
	{
		private bool _IsSelect;
		private global::System.DateTime _DateItem;
		private string _EventName;
		private object _VideoWorkspaceItem;
		private global::DraroDex.Plugins.OSS.Views.UserControls.AnalysisInformationControl _AnalysisItem;
		private DraroDex.Plugins.OSS.Domain.Models.AICameraInfo _CameraInfo;
		private global::System.Windows.Media.ImageSource _BitmapDetetion;
		private global::System.Windows.Media.ImageSource _BitmapRegistered;
		private string _Details;
		private string _Status;
		private bool _IsUnknownStatus;
		private string _Comment;
		private bool _IsRegisteredImage;
		private bool _IsRegisteredFeature;
		private bool _IsRegisteredImageEmpty;
		private bool _IsDetailEmpty;
		private string _RegisteredText;
		private bool _IsMobileConnected;
		private bool _IsCollapsedFurtherAction;
		private bool _IsPeopleAlarmItem;
		private bool _IsPeopleRegistered;
		private bool _IsFaceAlarmItem;
		private bool _IsFaceRegistered;
		private bool _IsVehicleAlarmItem;
		private bool _IsVehicleRegistered;
		private bool _IsLPRAlarmItem;
		private bool _IsLPRRegistered;
		private bool _IsLPRResearch;
		private bool _IsOCRRegistered;
		private bool _IsOCRResearch;
		private string _OCRRegisteredTooltip;
		private bool _IsContainerRegistered;
		private bool _IsContainerResearch;
		private bool _HasDetectedImage;
		private string _PlateNumber;
		private string _ConfirmedStatus;
		private bool _IsAIVMDOrSoundItem;
		private bool _IsOnlySelected;
		private bool _IsPeopleSearchExactlyPhoto;
		private bool _IsPeopleSearchPhoto;
		private bool _IsPeopleSearchAttribute;
		private string _PeopleSearchAttributeTitle;
		private bool _IsVisibleBoder;
		private System.Windows.Media.Brush _ItemBackground;
		private bool _HasVisibleActionButton;
		/// <summary>
		/// Set by Dispose(bool) so that a second Dispose call skips the cleanup.
		/// </summary>
		private bool _DisposedValue;
		public bool IsSelect
		{
			get
			{
				return this._IsSelect;
			}
			set
			{
				this._IsSelect = value;
				base.OnPropertyChanged("IsSelect");
			}
		}
		public global::System.DateTime DateItem
		{
			get
			{
				return this._DateItem;
			}
			set
			{
				this._DateItem = value;
				base.OnPropertyChanged("DateItem");
			}
		}
		public string EventName
		{
			get
			{
				return this._EventName;
			}
			set
			{
				this._EventName = value;
				base.OnPropertyChanged("EventName");
			}
		}
		public object VideoWorkspaceItem
		{
			get
			{
				return this._VideoWorkspaceItem;
			}
			set
			{
				this._VideoWorkspaceItem = value;
				base.OnPropertyChanged("VideoWorkspaceItem");
			}
		}
		public global::DraroDex.Plugins.OSS.Views.UserControls.AnalysisInformationControl AnalysisItem
		{
			get
			{
				return this._AnalysisItem;
			}
			set
			{
				this._AnalysisItem = value;
				base.OnPropertyChanged("AnalysisItem");
			}
		}
		public DraroDex.Plugins.OSS.Domain.Models.AICameraInfo CameraInfo
		{
			get
			{
				return this._CameraInfo;
			}
			set
			{
				this._CameraInfo = value;
				base.OnPropertyChanged("CameraInfo");
			}
		}
		public global::System.Windows.Media.ImageSource BitmapDetection
		{
			get
			{
				return this._BitmapDetetion;
			}
			set
			{
				this._BitmapDetetion = value;
				base.OnPropertyChanged("BitmapDetection");
			}
		}
		public global::System.Windows.Media.ImageSource BitmapRegistered
		{
			get
			{
				return this._BitmapRegistered;
			}
			set
			{
				this._BitmapRegistered = value;
				base.OnPropertyChanged("BitmapRegistered");
			}
		}
		public string Details
		{
			get
			{
				return this._Details;
			}
			set
			{
				this._Details = value;
				base.OnPropertyChanged("Details");
			}
		}
		public string Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				this._Status = value;
				base.OnPropertyChanged("Status");
			}
		}
		public bool IsUnknownStatus
		{
			get
			{
				return this._IsUnknownStatus;
			}
			set
			{
				this._IsUnknownStatus = value;
				base.OnPropertyChanged("IsUnknownStatus");
			}
		}
		public string Comment
		{
			get
			{
				return this._Comment;
			}
			set
			{
				this._Comment = value;
				base.OnPropertyChanged("Comment");
				// Every assignment, including one from a two-way binding, immediately sends the
				// comment to the servers through UpdateAlarm with no command. That call may block
				// and show a dialog; use InitComment to load an existing comment without it.
				this.UpdateAlarm(null);
			}
		}
		public bool IsRegisteredImage
		{
			get
			{
				return this._IsRegisteredImage;
			}
			set
			{
				this._IsRegisteredImage = value;
				base.OnPropertyChanged("IsRegisteredImage");
			}
		}
		public bool IsRegisteredFeature
		{
			get
			{
				return this._IsRegisteredFeature;
			}
			set
			{
				this._IsRegisteredFeature = value;
				base.OnPropertyChanged("IsRegisteredFeature");
			}
		}
		public bool IsRegisteredImageEmpty
		{
			get
			{
				return this._IsRegisteredImageEmpty;
			}
			set
			{
				this._IsRegisteredImageEmpty = value;
				base.OnPropertyChanged("IsRegisteredImageEmpty");
			}
		}
		public bool IsDetailEmpty
		{
			get
			{
				return this._IsDetailEmpty;
			}
			set
			{
				this._IsDetailEmpty = value;
				base.OnPropertyChanged("IsDetailEmpty");
			}
		}
		public string RegisteredText
		{
			get
			{
				return this._RegisteredText;
			}
			set
			{
				this._RegisteredText = value;
				base.OnPropertyChanged("RegisteredText");
			}
		}
		/// <summary>
		/// Plain auto-property: a change after binding raises no notification, so the view does not
		/// refresh. The same holds for the other auto-properties here.
		/// </summary>
		public string ObjectType { get; set; }
		public bool IsMobileConnected
		{
			get
			{
				return this._IsMobileConnected;
			}
			set
			{
				this._IsMobileConnected = value;
				base.OnPropertyChanged("IsMobileConnected");
			}
		}
		public string MatchingListId { get; set; }
		public string MultiAIServerIp { get; set; }
		public string MultiAIServerName { get; set; }
		public bool IsCollapsedFurtherAction
		{
			get
			{
				return this._IsCollapsedFurtherAction;
			}
			set
			{
				this._IsCollapsedFurtherAction = value;
				base.OnPropertyChanged("IsCollapsedFurtherAction");
			}
		}
		public bool IsPeopleAlarmItem
		{
			get
			{
				return this._IsPeopleAlarmItem;
			}
			set
			{
				this._IsPeopleAlarmItem = value;
				base.OnPropertyChanged("IsPeopleAlarmItem");
			}
		}
		public bool IsPeopleRegistered
		{
			get
			{
				return this._IsPeopleRegistered;
			}
			set
			{
				this._IsPeopleRegistered = value;
				base.OnPropertyChanged("IsPeopleRegistered");
			}
		}
		public bool IsFaceAlarmItem
		{
			get
			{
				return this._IsFaceAlarmItem;
			}
			set
			{
				this._IsFaceAlarmItem = value;
				base.OnPropertyChanged("IsFaceAlarmItem");
			}
		}
		public bool IsFaceRegistered
		{
			get
			{
				return this._IsFaceRegistered;
			}
			set
			{
				this._IsFaceRegistered = value;
				base.OnPropertyChanged("IsFaceRegistered");
			}
		}
		public bool IsVehicleAlarmItem
		{
			get
			{
				return this._IsVehicleAlarmItem;
			}
			set
			{
				this._IsVehicleAlarmItem = value;
				base.OnPropertyChanged("IsVehicleAlarmItem");
			}
		}
		public bool IsVehicleRegistered
		{
			get
			{
				return this._IsVehicleRegistered;
			}
			set
			{
				this._IsVehicleRegistered = value;
				base.OnPropertyChanged("IsVehicleRegistered");
			}
		}
		public bool IsLPRAlarmItem
		{
			get
			{
				return this._IsLPRAlarmItem;
			}
			set
			{
				this._IsLPRAlarmItem = value;
				base.OnPropertyChanged("IsLPRAlarmItem");
			}
		}
		public bool IsLPRRegistered
		{
			get
			{
				return this._IsLPRRegistered;
			}
			set
			{
				this._IsLPRRegistered = value;
				base.OnPropertyChanged("IsLPRRegistered");
			}
		}
		public bool IsLPRResearch
		{
			get
			{
				return this._IsLPRResearch;
			}
			set
			{
				this._IsLPRResearch = value;
				base.OnPropertyChanged("IsLPRResearch");
			}
		}
		public bool IsOCRRegistered
		{
			get
			{
				return this._IsOCRRegistered;
			}
			set
			{
				this._IsOCRRegistered = value;
				base.OnPropertyChanged("IsOCRRegistered");
			}
		}
		public bool IsOCRResearch
		{
			get
			{
				return this._IsOCRResearch;
			}
			set
			{
				this._IsOCRResearch = value;
				base.OnPropertyChanged("IsOCRResearch");
			}
		}
		public string OCRRegisteredTooltip
		{
			get
			{
				return this._OCRRegisteredTooltip;
			}
			set
			{
				this._OCRRegisteredTooltip = value;
				base.OnPropertyChanged("OCRRegisteredTooltip");
			}
		}
		public bool IsContainerRegistered
		{
			get
			{
				return this._IsContainerRegistered;
			}
			set
			{
				this._IsContainerRegistered = value;
				base.OnPropertyChanged("IsContainerRegistered");
			}
		}
		public bool IsContainerResearch
		{
			get
			{
				return this._IsContainerResearch;
			}
			set
			{
				this._IsContainerResearch = value;
				base.OnPropertyChanged("IsContainerResearch");
			}
		}
		public bool HasDetectedImage
		{
			get
			{
				return this._HasDetectedImage;
			}
			set
			{
				this._HasDetectedImage = value;
				base.OnPropertyChanged("HasDetectedImage");
			}
		}
		/// <summary>
		/// AlarmCategory, the Base64 strings and the thumbnail keys are filled by the creating
		/// code, as AIVmdAlarmViewModel does, and are cleared again by Dispose.
		/// </summary>
		public string AlarmCategory { get; set; }
		public string Base64Detection { get; set; }
		public string Base64Registered { get; set; }
		public string PlateNumber
		{
			get
			{
				return this._PlateNumber;
			}
			set
			{
				this._PlateNumber = value;
				base.OnPropertyChanged("PlateNumber");
			}
		}
		public string ConfirmedStatus
		{
			get
			{
				return this._ConfirmedStatus;
			}
			set
			{
				this._ConfirmedStatus = value;
				base.OnPropertyChanged("ConfirmedStatus");
			}
		}
		public Constants.SystemType EventType { get; set; }
		public string DetectedThumbnailKey { get; set; }
		public string RegisteredThumbnailKey { get; set; }
		public DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse.ThumbnailResponse ThumbnailResponseData { get; set; }
		public bool IsAIVMDOrSoundItem
		{
			get
			{
				return this._IsAIVMDOrSoundItem;
			}
			set
			{
				this._IsAIVMDOrSoundItem = value;
				base.OnPropertyChanged("IsAIVMDOrSoundItem");
			}
		}
		public string Similarity { get; set; }
		public int IndexDisplay { get; set; }
		public string DisplayTextResearchOCR { get; set; }
		public string OCRTitleDisplay { get; set; }
		public string ObjectID { get; set; }
		public bool IsOnlySelected
		{
			get
			{
				return this._IsOnlySelected;
			}
			set
			{
				this._IsOnlySelected = value;
				base.OnPropertyChanged("IsOnlySelected");
			}
		}
		/// <summary>
		/// Derived on each read from the thumbnail response: Face alarms use the first
		/// RecommendedSize entry, People and Vehicle alarms use ResultBody.GraphicsObjectID, and
		/// every other type returns 0. Missing data also gives 0. Because int.TryParse sets its
		/// output to 0 on failure, text such as "17" gives 17 while "n/a" gives 0.
		/// </summary>
		public int GraphicsObjectID
		{
			get
			{
				int graphicsObjectId = 0;
				if (this.ThumbnailResponseData != null && this.ThumbnailResponseData.ResultBody != null)
				{
					switch (this.EventType)
					{
					case Constants.SystemType.Face:
						// An empty RecommendedSize list is skipped so the index 0 below cannot go
						// out of range.
						if (this.ThumbnailResponseData.ResultBody.RecommendedSize != null && this.ThumbnailResponseData.ResultBody.RecommendedSize.Count > 0)
						{
							int.TryParse(this.ThumbnailResponseData.ResultBody.RecommendedSize[0].GraphicsObjectID, out graphicsObjectId);
						}
						break;
					case Constants.SystemType.People:
						int.TryParse(this.ThumbnailResponseData.ResultBody.GraphicsObjectID, out graphicsObjectId);
						break;
					case Constants.SystemType.Vehicle:
						int.TryParse(this.ThumbnailResponseData.ResultBody.GraphicsObjectID, out graphicsObjectId);
						break;
					}
				}
				return graphicsObjectId;
			}
		}
		public bool IsPeopleSearchExactlyPhoto
		{
			get
			{
				return this._IsPeopleSearchExactlyPhoto;
			}
			set
			{
				this._IsPeopleSearchExactlyPhoto = value;
				base.OnPropertyChanged("IsPeopleSearchExactlyPhoto");
			}
		}
		public bool IsPeopleSearchPhoto
		{
			get
			{
				return this._IsPeopleSearchPhoto;
			}
			set
			{
				this._IsPeopleSearchPhoto = value;
				base.OnPropertyChanged("IsPeopleSearchPhoto");
			}
		}
		public bool IsPeopleSearchAttribute
		{
			get
			{
				return this._IsPeopleSearchAttribute;
			}
			set
			{
				this._IsPeopleSearchAttribute = value;
				base.OnPropertyChanged("IsPeopleSearchAttribute");
			}
		}
		public string PeopleSearchAttributeTitle
		{
			get
			{
				return this._PeopleSearchAttributeTitle;
			}
			set
			{
				this._PeopleSearchAttributeTitle = value;
				base.OnPropertyChanged("PeopleSearchAttributeTitle");
			}
		}
		public bool HasCameraSupportPhoto { get; set; }
		public int SimilarityPhotoSearch { get; set; }
		public bool IsVisibleBoder
		{
			get
			{
				return this._IsVisibleBoder;
			}
			set
			{
				this._IsVisibleBoder = value;
				base.OnPropertyChanged("IsVisibleBoder");
			}
		}
		public System.Windows.Media.Brush ItemBackground
		{
			get
			{
				return this._ItemBackground;
			}
			set
			{
				this._ItemBackground = value;
				base.OnPropertyChanged("ItemBackground");
			}
		}
		public bool HasVisibleActionButton
		{
			get
			{
				return this._HasVisibleActionButton;
			}
			set
			{
				this._HasVisibleActionButton = value;
				base.OnPropertyChanged("HasVisibleActionButton");
			}
		}
		public global::System.DateTime DateTimeToUtc { get; set; }
		public bool IsVisibled { get; set; }

		// The timeline (PastEventFilterSectionViewModel.Timeline) reads the alarm by these names.
		public string CameraID => this.CameraInfo?.CameraID;

		public string ServerID => this.CameraInfo?.ServerID;

		/// <summary>
		/// The enum member name as text, for example "Face" for Constants.SystemType.Face.
		/// </summary>
		public string SystemType => this.EventType.ToString();

		/// <summary>
		/// Alias of BitmapDetection; no notification is raised under this name, so bindings to it
		/// see a new image only when they read it again.
		/// </summary>
		public global::System.Windows.Media.ImageSource BitmapItem => this.BitmapDetection;

		/// <summary>The face images (thumbnail keys) a face alarm refers to; null for other alarms.</summary>
		public AlarmFaceDetails FaceDetails => this.EventType == Constants.SystemType.Face
			? new AlarmFaceDetails { FaceURL = new global::System.Collections.Generic.List<string> { this.DetectedThumbnailKey, this.RegisteredThumbnailKey }.FindAll(k => !string.IsNullOrEmpty(k)) }
			: null;
		/// <summary>
		/// Reads the current user's OCR code display name through DraroDexFactory. When that name
		/// is null or empty it falls back to the OCRCodeTitle resource, then formats the result
		/// into the OCR registration tooltip. The registration flags start false and IsVisibled
		/// starts true.
		/// </summary>
		public AlarmItemViewModel()
		{
			this.IsVisibled = true;
			this._IsRegisteredImage = false;
			this._IsRegisteredFeature = false;
			string text = global::System.String.IsNullOrEmpty(Common.Utitlity.DraroDexFactory.CurrentUser.OCRCodeDisplayName) ? Properties.Resources.OCRCodeTitle : Common.Utitlity.DraroDexFactory.CurrentUser.OCRCodeDisplayName;
			this.OCRRegisteredTooltip = string.Format(Properties.Resources.RegisterOCRTitle, text);
		}
		/// <summary>
		/// Clears the video workspace and the analysis control through their setters, so bound
		/// views get a change notification and drop them. Dispose calls it first, and errors are
		/// logged, not thrown.
		/// </summary>
		public void ClosePlaybackDetailAlarmItem()
		{
			try
			{
				if (this.VideoWorkspaceItem != null)
				{
					this.VideoWorkspaceItem = null;
				}
				if (this.AnalysisItem != null)
				{
					this.AnalysisItem = null;
				}
			}
			catch (global::System.Exception ex)
			{
				Utilities.WriteLogException(ex.Message, global::System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Sends an alarm-check request for this alarm to each AI server name of CameraInfo in
		/// order, and stops at the first server whose status is the string "true". On that success
		/// Status is updated from the command. If no server accepts, the last error detail received
		/// is shown in a modal OK dialog. That text is empty when no detail arrived, including when
		/// the server list is empty. Without CameraInfo it returns silently, and exceptions are
		/// only logged.
		/// </summary>
		public void UpdateAlarm(string command = null)
		{
			try
			{
				bool accepted = false;
				string text = string.Empty;
				if (this.CameraInfo == null)
				{
					return;
				}
				foreach (string current in this.CameraInfo.AIServerNames)
				{
					// A new request and message id are made for each server, so each reply is
					// matched to its own attempt.
					DraroDex.Plugins.OSS.Domain.Request.AlarmRequest.AlarmCheckRequest param = this.CreateAlarmCheckRequest(command);
					global::System.Guid guid = global::System.Guid.NewGuid();
					DraroDex.Plugins.OSS.Domain.Response.Common.BaseResponse baseResponse;
					// In proxy mode the request goes out as a message added to the shared
					// DraroDexMessage list and sent through the factory callback. The call then
					// blocks in WaitForReceiveRespone with a limit of 30 and looks up the reply by
					// its id. No reply gives a null response, and the next server is tried.
					if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
					{
						DraroDex.Plugins.OSS.Common.Utitlity.iAGMessage iAGMessage = new DraroDex.Plugins.OSS.Common.Utitlity.iAGMessage
						{
							MessageId = guid,
							ApiName = "AlarmCheck",
							Request = param,
							ServerName = current
						};
						DraroDex.Plugins.OSS.Common.Utitlity.DraroDexFactory.DraroDexMessage.Add(iAGMessage);
						DraroDex.Plugins.OSS.Common.Utitlity.DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
						Utilities.WaitForReceiveRespone(iAGMessage, 30);
						DraroDex.Plugins.OSS.Common.Utitlity.iAGMessage progressingMessage = Utilities.GetProgressingMessage(guid);
						if (progressingMessage != null && progressingMessage.Response != null)
						{
							baseResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<DraroDex.Plugins.OSS.Domain.Response.Common.BaseResponse>(progressingMessage.Response.ToString());
							DraroDex.Plugins.OSS.Common.Utitlity.DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
						}
						else
						{
							baseResponse = null;
						}
					}
					else
					{
						// Otherwise the request goes directly through the RequestApi singleton to
						// this server name.
						baseResponse = DraroDex.Plugins.OSS.Domain.Request.Common.RequestApi.GetInstance().AlarmCheck(param, current);
					}
					// Success needs the exact, case-sensitive text "true" in StatusBody.Status.
					// Any other value, a missing status body or a null response counts as a
					// failure.
					if (baseResponse != null && baseResponse.StatusBody != null && "true".Equals(baseResponse.StatusBody.Status))
					{
						// A null command, as sent from the Comment setter, matches no case, so
						// Status stays as it was while the server still counts as accepted.
						switch (command)
						{
						case "unchecked":
							this.Status = Properties.Resources.AlarmStatusNew;
							break;
						case "viewed":
							this.Status = Properties.Resources.Viewed;
							break;
						case "checked":
							this.Status = Properties.Resources.Dismissed;
							break;
						}
						accepted = true;
						break;
					}
					// Each failing server that returns details replaces the stored message, so the
					// dialog shows the first detail of the last such server.
					if (baseResponse != null && baseResponse.StatusBody != null && baseResponse.StatusBody.Details != null && global::System.Linq.Enumerable.Any(baseResponse.StatusBody.Details))
					{
						text = baseResponse.StatusBody.Details[0].Message;
					}
				}
				if (!accepted)
				{
					DraroDex.Plugins.OSS.Views.MessageBoxView messageBoxView = new DraroDex.Plugins.OSS.Views.MessageBoxView(text, string.Empty, Constants.MessageLayoutType.OKLayout, null, true, null, false);
					messageBoxView.ShowDialog();
				}
			}
			catch (global::System.Exception ex)
			{
				Utilities.WriteLogException(ex.Message, global::System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Builds the request from the alarm time converted to UTC and formatted with invariant
		/// culture down to milliseconds. A given command is sent as is. When it is null, the
		/// command comes from Status: AlarmStatusNew gives "unchecked", Viewed gives "viewed",
		/// Dismissed gives "checked", and any other value, null included, gives "unchecked". So a
		/// comment edit on a viewed alarm sends "viewed" and keeps it viewed. CameraInfo must be
		/// non-null, which UpdateAlarm checks first.
		/// </summary>
		private DraroDex.Plugins.OSS.Domain.Request.AlarmRequest.AlarmCheckRequest CreateAlarmCheckRequest(string command)
		{
			return new DraroDex.Plugins.OSS.Domain.Request.AlarmRequest.AlarmCheckRequest
			{
				AlarmDateTime = Utilities.ConvertServerTimeToUTCTime(this.DateItem).ToString("yyyy-MM-dd HH:mm:ss.fff", global::System.Globalization.CultureInfo.InvariantCulture),
				CameraId = this.CameraInfo.CameraID,
				Comment = this.Comment,
				Command = ((command != null) ? command : ((!(this.Status == Properties.Resources.AlarmStatusNew)) ? ((!(this.Status == Properties.Resources.Viewed)) ? ((!(this.Status == Properties.Resources.Dismissed)) ? "unchecked" : "checked") : "viewed") : "unchecked"))
			};
		}
		/// <summary>
		/// Sets the comment field directly, with no change notification and no call to UpdateAlarm,
		/// for filling in a comment without sending it to the servers.
		/// </summary>
		public void InitComment(string comment)
		{
			this._Comment = comment;
		}
		/// <summary>
		/// With disposing true, releases the playback items, disposes and drops CameraInfo, and
		/// clears names, images, texts and keys, raising change notifications for the bindable
		/// ones. The flag makes any later call skip this cleanup.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
				if (disposing)
				{
					this.ClosePlaybackDetailAlarmItem();
					this.EventName = null;
					if (this.CameraInfo != null)
					{
						this.CameraInfo.Dispose();
						this.CameraInfo = null;
					}
					this.BitmapDetection = null;
					this.BitmapRegistered = null;
					this.Details = null;
					this.RegisteredText = null;
					this.MatchingListId = null;
					this.AlarmCategory = null;
					this.Base64Detection = null;
					this.Base64Registered = null;
					this.DetectedThumbnailKey = null;
					this.ThumbnailResponseData = null;
				}
			}
			this._DisposedValue = true;
		}
		public void Dispose()
		{
			this.Dispose(true);
		}
	}

	/// <summary>The face images of a face alarm.</summary>
	public class AlarmFaceDetails
	{
		/// <summary>
		/// FaceDetails fills this with the detected and then the registered thumbnail key, leaving
		/// out null or empty ones, so it holds zero to two entries.
		/// </summary>
		public global::System.Collections.Generic.List<string> FaceURL { get; set; }
	}
}

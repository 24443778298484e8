/*
 * Builds the detail view for configuration objects: tab descriptions per page type, and a
 * drop-down button of actions that lead to related items. GetDefaultViewInfo builds a new map from
 * page type to ViewInfo on each call and returns one entry. The generators in that entry create
 * views and view models later, and the two marking pages hand their view from ViewModelGenerator
 * to ViewGenerator through captured locals. Binding a view model ties the button's visibility to
 * it, and unbinding clears the view's bindings. Each click fetches the current actions, swaps in a
 * new menu binding set, builds a bound popup menu and shows it below the button; closing the menu
 * unregisters that set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Common.Folders.AssignedFolders;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Shell.Views.DetailViews.Device;
using Garvanex.Shell.Views.DetailViews.Device.Plugins;
using Garvanex.Shell.Views.DetailViews.ExternalService;
using Garvanex.Shell.Views.DetailViews.GeoMap;
using Garvanex.Shell.Views.DetailViews.Map;
using Garvanex.Shell.Views.DetailViews.OnvifServer;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Shell.Views.DetailViews.Folder;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;
using Garvanex.Shell.Views.DetailViews.Shared.Relations;
using Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders;
using Garvanex.Shell.Views.DetailViews.Shared.Permissions;
using Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile;
using Garvanex.Shell.Views.DetailViews.Shared.TimeBasedAccess;
using Garvanex.Shell.Views.DetailViews.UserCalendar;
using Garvanex.Shell.Views.DetailViews.WebPage;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Views;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Garvanex.Shell.Properties;
using Garvanex.Controls;

namespace Garvanex.Shell.Views.DetailViews
{
	/// <summary>
	/// Detail view for configuration objects. It supplies the tab for each page type and a
	/// drop-down button listing actions that lead to related items.
	/// </summary>
	public class CsObjectView : BaseObjectView
	{
		/// <summary>
		/// Designer container that InitializeComponent creates as its first step. Dispose releases
		/// it, together with whatever it holds, only when disposing is true. Its value stays null
		/// until InitializeComponent has run, which is why Dispose checks it before use.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Flow layout panel that InitializeComponent adds to the inherited LeftCommandPanel. It
		/// holds _relatedDropDown as its only child in the shown setup, so the button's place in
		/// the command area follows this panel's flow. Its size and location are read from the form
		/// resources under the "_leftFlow" key, and its style is set to ControlStyleKind.Default.
		/// </summary>
		private GarvanexFlowLayoutPanel _leftFlow;
		/// <summary>
		/// Button that opens the related-items menu. Its Click handler is attached in
		/// InitializeComponent. While a view model is bound, its Visible property follows that view
		/// model's ShowRelatedItems. It also serves as the control each menu ControlBindings set is
		/// built for, and its Height places the menu just below it. The drop-down arrow is hidden,
		/// so the button looks like a plain button even though it opens a menu.
		/// </summary>
		private Garvanex.Controls.Controls.GarvanexDropDownButton _relatedDropDown;

		/// <summary>
		/// The handlers are attached after InitializeComponent, so _relatedDropDown already exists
		/// when the binding handler adds its visibility binding.
		/// </summary>
		public CsObjectView()
		{
			// Creates components, _leftFlow and _relatedDropDown, puts them into LeftCommandPanel
			// and wires the Click handler. LeftCommandPanel is inherited, so it must already exist
			// once the base constructor has finished; otherwise adding _leftFlow to it throws.
			// Moving this call below the event subscriptions would let a bind reach the binding
			// handler while _relatedDropDown is still null.
			InitializeComponent();
			// Subscribed once per instance, so each bind adds exactly one visibility binding. The
			// handler casts ViewModel to ICSObjectViewModel, so any view model bound to this view
			// must implement that interface, or binding throws InvalidCastException. Subscribing a
			// second time would add a duplicate visibility binding on every bind.
			this.ViewModelBinding += GarvanexObjectView_ViewModelBinding;
			// Pairs with the binding handler. Each unbind clears the view's ControlBindings, which
			// removes the visibility binding that the last bind added. As a result, a bind, unbind
			// and bind sequence leaves one visibility binding, not two. The handler does nothing
			// with _menuControlBindings itself; that set is handled by the click and CloseUp
			// handlers.
			this.ViewModelUnbinding += CsObjectView_ViewModelUnbinding;
		}

		/// <summary>
		/// Bindings of the related-items menu most recently opened. A new set replaces it on every
		/// click that gets an action list.
		/// </summary>
		private ControlBindings _menuControlBindings;

		/// <summary>
		/// Maps each page type to the ViewInfo that builds its tab. Views and view models are not
		/// created here; ViewGenerator and ViewModelGenerator build them when they are invoked.
		/// Most views are wrapped in a ViewWrapper that carries the caption. Pages returned
		/// unwrapped (audio, inputs, outputs, overlays, dewarp, video configuration, folder
		/// resources, administration profile) carry their title in the view model or the view
		/// header instead. BannerViewGenerator is set only on pages that show an information and
		/// limitation banner above the tab.
		/// </summary>
		protected override ViewInfo GetDefaultViewInfo(PageViewType viewType)
		{
			// Cast when the method is called, but CsObjectType is read only when the Members or
			// Membership view model generator runs. A view model that does not implement
			// ICSObjectViewModel throws InvalidCastException here. A null ViewModel casts to null
			// and only fails inside those two generators.
			var csovm = (ICSObjectViewModel)ViewModel;
			// These two locals are captured by the marking page generators and carry the view from
			// ViewModelGenerator to ViewGenerator. Each call to GetDefaultViewInfo builds a new
			// dictionary, so each returned ViewInfo has its own copy.
			Garvanex.Shell.Views.DetailViews.Map.MapMarkingDetailView MapMarkingDetailView = null;
			// Both locals start as null, so for each marking page the ViewGenerator can work only
			// after that same page's ViewModelGenerator has run. The image map page uses only the
			// first local and the geo map page only this one, so creating a view for one kind of
			// marking page leaves the other local null. In new GeoMapMarkingDetailView() the name
			// is read as the type, while in assignments and member access it refers to this local.
			Garvanex.Shell.Views.DetailViews.GeoMap.GeoMapMarkingDetailView GeoMapMarkingDetailView = null;
			//通过Dictionary将ViewType和对应的view构建起来
			var viewInfoDictionary = new Dictionary<PageViewType, ViewInfo>
            {
                 {
                    PageViewType.Details, null
                },

                { PageViewType.UserResources,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new PermissionsView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedResources, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableResources }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Resources },
                            ViewModelGenerator = () => new UserResourcesViewModel(),
                            ImageType = ImageType.CS_RESOURCE_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Resources,
               }
                },

                { PageViewType.ResourceUsers,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new PermissionsView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedUsers, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableUsers }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Permissions },
                            ViewModelGenerator = () => new ResourcesUsersViewModel(),
                            ImageType = ImageType.CS_USER_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Permissions
                        }
                },
                { PageViewType.Tags,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ResourceSelectorView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedTags, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableTags }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Tags },
                            ViewModelGenerator = () => new TagsViewModel(),
                            ImageType = ImageType.CS_TAG_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Tags
                        }
                },
                { PageViewType.Subjects,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ResourceSelectorView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedSubjects, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableSubjects }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Subjects },
                            ViewModelGenerator = () => new SubjectsViewModel(),
                            ImageType = ImageType.CS_SUBJECT_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Subjects
                        }
                },
                {
                    PageViewType.OnvifChannels,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ResourceSelectorView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedChannels, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableChannels }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Channels },
                            ViewModelGenerator = () => new OnvifServerChannelsViewModel(),
                            ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channels
                        }
                },
                { PageViewType.Members,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ResourceSelectorView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedMembers, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableMembers }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Members },
                            ViewModelGenerator = () => new MembersViewModel(csovm.CsObjectType),
                            ImageType = ImageType.CS_USER_GROUP_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Members
                        }
                },
                { PageViewType.Membership,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ResourceSelectorView { ViewModel = vm, LeftHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedGroups, RightHeadingText = Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableGroups }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Membership },
                            ViewModelGenerator = () => new MembershipViewModel(csovm.CsObjectType),
                            ImageType = ImageType.CS_USER_SHIELD_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Membership
                        }
                },


                {
                    PageViewType.AdministrationProfile,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AdministrationProfile,
                            ImageType = ImageType.Profile_32x32,
                            ViewGenerator = vm => new AdministrationProfilePageView{Header = { Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AdministrationProfile }, ViewModel = vm },
                            ViewModelGenerator = () => new AdministrationProfilePageViewModel()
                        }
                },
                {
                    PageViewType.TimeBasedAccess,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_TimeBasedAccess,
                            ImageType = ImageType.Calendar_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View = new TimeBasedAccessPageView { ViewModel = vm },
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_TimeBasedAccess
                                },
                            ViewModelGenerator = () => new TimeBasedAccessPageViewModel()
                        }
                },
                {
                    PageViewType.AccessibleFolders,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new UserFoldersView { ViewModel = vm }, Caption = Resources.CsObjectView_GetDefaultViewInfo_Folder_access },
                            ViewModelGenerator = () => new UserFoldersPageViewModel(),
                            ImageType = ImageType.FolderResource_32x32,
                            Text = Resources.CsObjectView_GetDefaultViewInfo_Folder_access
                        }
                },
                {
                    PageViewType.ResourceFolders,
                    new ViewInfo
                        {
                            Text = Resources.CsObjectView_GetDefaultViewInfo_Folder,
                            ImageType = ImageType.FolderResource_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View = new ResourceFolderRelationPageView { ViewModel = vm },
                                    Caption = Resources.CsObjectView_GetDefaultViewInfo_Folder
                                },
                            ViewModelGenerator = () => new ResourceFolderRelationPageViewModel()
                        }
                },
                {
                    PageViewType.FolderLinkedResources,
                    new ViewInfo
                        {
                            Text = Resources.CsObjectView_GetDefaultViewInfo_Linked_resources,
                            ImageType = ImageType.FolderLinkedResource_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View = new FolderResourceRelationPageView { ViewModel = vm },
                                    Caption = Resources.CsObjectView_GetDefaultViewInfo_Linked_resources
                                },
                            ViewModelGenerator = () => new FolderResourceRelationPageViewModel()
                        }
                },
                // server object

                { PageViewType.ServerConnection,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new ServerConnectionView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Connections },
                            ViewModelGenerator = () => new ServerConnectionViewModel(),
                            ImageType = ImageType.CS_SERVER_CONNECTION_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Connections
                        }
                },
                { PageViewType.Failover,
                    new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper { View = new FailoverView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Failover },
                            ViewModelGenerator = () => new FailoverViewModel(),
                            ImageType = ImageType.Failover_32x32,
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Failover
                        }
                },
                { PageViewType.Watchdog,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Watchdog,
                            ImageType = ImageType.Watchdog_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new WatchdogView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Watchdog },
                            ViewModelGenerator = () => new WatchdogViewModel()
                        }
                },
                { PageViewType.Storage,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Storage,
                            ImageType = ImageType.Storage_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new StorageView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Storage },
                            ViewModelGenerator = () => new StorageViewModel()
                        }
                },
                { PageViewType.SecurityPolicy,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_SecurityPolicy,
                            ImageType = ImageType.Security_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new SecurityPolicyView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_SecurityPolicy },
                            ViewModelGenerator = () => new SecurityPolicyViewModel()
                        }
                },

              
                {
                    PageViewType.AuthenticationPolicy,
                    new ViewInfo
                    {
                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthenticationPolicy,
                        ImageType = ImageType.Login_Configuration_32x32,
                        ViewGenerator = vm => new ViewWrapper { View = new AuthenticationPolicyView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthenticationPolicy },
                        ViewModelGenerator = () => new AuthenticationPolicyViewModel(),
                        BannerViewGenerator = () => new ViewWrapper
                                             {
                                                 View = new TableViewBannerView
                                                            {
                                                                ViewModel =
                                                                    new TableViewBannerViewModel(
                                                                    new InformationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_AuthenticationPolicy, Resources.AuthenticationView_TableViewBanner_Information_Content.ToUi()),
                                                                    new LimitiationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_AuthenticationPolicy, Resources.AuthenticationView_TableViewBanner_Limitation_Content.ToUi())
                                                                    )
                                                            },
                                                 Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthenticationPolicy
                                             }
                    }
                },
                {
                    PageViewType.OAuth2,
                    new ViewInfo
                    {
                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthProviders,
                        ImageType = ImageType.General_Protocol_MetadataProvider_32x32,
                        ViewGenerator = vm => new ViewWrapper { View = new AuthProvidersView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthProviders },
                        ViewModelGenerator = () => new AuthProvidersViewModel(),
                        BannerViewGenerator = () => new ViewWrapper
                                             {
                                                 View = new TableViewBannerView
                                                            {
                                                                ViewModel =
                                                                    new TableViewBannerViewModel(
                                                                    new InformationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_AuthProviders, Resources.AuthenticationView_TableViewBanner_Information_Content.ToUi()),
                                                                    new LimitiationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_AuthProviders, Resources.AuthenticationView_TableViewBanner_Limitation_Content.ToUi())
                                                                    )
                                                            },
                                                 Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AuthProviders
                                             }
                    }
                },

                { PageViewType.AuditPolicy,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AuditPolicy,
                            ImageType = ImageType.Audit_Policy_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new AuditPolicyView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AuditPolicy },
                            ViewModelGenerator = () => new AuditPolicyViewModel()
                        }
                },
                { PageViewType.BookmarkPolicy,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_BookmarkPolicy,
                            ImageType = ImageType.Bookmarks_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new BookmarkPolicyView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_BookmarkPolicy },
                            ViewModelGenerator = () => new BookmarkPolicyViewModel()
                        }
                },
                { PageViewType.AccessControlConfiguration,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_AccessControlConfiguration,
                            ImageType = ImageType.IDM_Table_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new AccessControlConfigurationView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_AccessControlConfiguration },
                            ViewModelGenerator = () => new AccessControlConfigurationViewModel()
                        }
                },
                { PageViewType.NtpServer,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_NtpServer,
                            ImageType = ImageType.Time_Server_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new NtpServerView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_NtpServer },
                            ViewModelGenerator = () => new NtpServerViewModel()
                        }
                },
                { PageViewType.PushNotifications,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_PushNotifications,
                            ImageType = ImageType.Security_32x32,
                            ViewGenerator = vm => new ViewWrapper{View = new PushNotificationsView{ViewModel = vm}, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_PushNotifications},
                            ViewModelGenerator = () => new PushNotificationsViewModel()
                        }
                },
                {
                    PageViewType.ExternalAudit,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalAudit,
                            ImageType = ImageType.Log_Book_32x32,
                            ViewGenerator = vm => new ViewWrapper{View = new ExternalAuditView{ViewModel = vm}, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalAudit},
                            ViewModelGenerator = () => new ExternalAuditViewModel()
                        }

                },
                { PageViewType.SyslogServer,
                    new ViewInfo
                       {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_SyslogServer,
                            ImageType = ImageType.Log_Book_32x32,
                            ViewGenerator = vm => new ViewWrapper{View = new SyslogServerView{ViewModel = vm}, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_SyslogServer},
                            ViewModelGenerator = () => new SyslogServerViewModel()
                        }
                },
                { PageViewType.ExternalDatabases,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalDatabases,
                            ImageType = ImageType.ExternalDatabase_Table_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View =
                                        new ExternalDatabasesView
                                            {
                                                ViewModel = vm
                                            },
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalDatabases
                                },
                            ViewModelGenerator = () => new ExternalDatabasesViewModel(),
                            BannerViewGenerator = () => new ViewWrapper
                            {
                                View = new TableViewBannerView
                                {
                                    ViewModel =
                                        new TableViewBannerViewModel(
                                        new InformationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalDatabases, Resources.ExternalDatabasesView_TableViewBanner_Information_Content.ToUi()),
                                        new LimitiationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalDatabases, Resources.ExternalDatabasesView_TableViewBanner_Limitation_Content.ToUi())
                                        )
                                },
                                Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalDatabases
                            }
                        }
                },
                { PageViewType.VideoSharingServiceConfiguration,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoSharingService,
                            ImageType = ImageType.Video_Sharing_Service_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View =
                                        new VideoSharingServiceConfigurationView
                                            {
                                                ViewModel = vm
                                            },
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoSharingService
                                },
                            ViewModelGenerator = () => new VideoSharingServiceConfigurationViewModel(),
                            //添加了视频分享服务的头栏标题
                            BannerViewGenerator = () => new ViewWrapper
                                {
                                    View =
                                        new TableViewBannerView
                                            {
                                                ViewModel =
                                                    new TableViewBannerViewModel(
                                                    new InformationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_VideoSharingService, Resources.VideoSharingServiceView_TableViewBanner_Information_Content.ToUi()),
                                                    new LimitiationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_VideoSharingService, Resources.VideoSharingServiceView_TableViewBanner_Limitiation_Content.ToUi())
                                                    )
                                            },
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoSharingService
                                }
                        }
                },

                //device

                { PageViewType.DeviceNetwork,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Network,
                            ImageType = ImageType.Cable643_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new NetworkPageDetailView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Network },
                            ViewModelGenerator = () => new NetworkPageDetailViewModel()
                        }
                },
                { PageViewType.DeviceChannels,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channels,
                            ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                            ViewGenerator = vm =>new ViewWrapper{ View = new DeviceChannelsPageView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Channels },
                            ViewModelGenerator = () => new DeviceChannelsPageViewModel()
                        }
                },
                { PageViewType.MotionDetector,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Motion_detector,
                            ImageType = ImageType.Motion_Detector_32x32,
                            ViewGenerator = vm =>new ViewWrapper{ View = new MotionDetectorDetailView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Motion_detector },
                            ViewModelGenerator = () => new MotionDetectorDetailViewModel()
                        }
                },
                { PageViewType.ChannelAudio,
                    new ViewInfo
                    {
                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_audio_configuration,
                        ImageType = ImageType.Connection_32x32,
                        ViewGenerator = vm => new AudioConfigurationView { ViewModel = vm },
                        ViewModelGenerator = () => new AudioConfigurationViewModel {Title = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_audio_configuration}
                    }
                },
                { PageViewType.ChannelInputs,
                    new ViewInfo
                    {
                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_inputs,
                        ImageType = ImageType.Input_32x32,
                        ViewGenerator = vm => new InputsConfigurationView { ViewModel = vm },
                        ViewModelGenerator = () => new InputsConfigurationViewModel {Title = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_inputs}
                    }
                },
                { PageViewType.ChannelOutputs,
                    new ViewInfo
                    {
                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_outputs,
                        ImageType = ImageType.Output_32x32,
                        ViewGenerator = vm => new OutputsConfigurationView { ViewModel = vm },
                        ViewModelGenerator = () => new OutputsConfigurationViewModel {Title = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_outputs}
                    }
                },
                { PageViewType.VideoOverlays,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoOvelays,
                            ImageType = ImageType.Video_Grid_32x32,
                            ViewGenerator = vm => new VideoOverlaysView { ViewModel = vm },
                            ViewModelGenerator = () => new VideoOverlaysViewModel {Title = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoOvelays}
                        }
                },
                { PageViewType.DewarpConfiguration,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Dewarp_configuration,
                            ImageType = ImageType.System_Dewarp_32x32,
                            ViewGenerator = vm => new DewarpConfigurationView{ ViewModel = vm },
                            ViewModelGenerator = () => new DewarpConfigurationViewModel{Title = Resources.GarvanexObjectView_GetDefaultViewInfo_Dewarp_configuration}
                        }
                },
                {
                    PageViewType.ChannelConfiguration,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_configuration,
                            ImageType = ImageType.Channel_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new ChannelConfigurationView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Channel_configuration },
                            ViewModelGenerator = () => new ChannelConfigurationViewModel()
                        }
                },
                {
                    PageViewType.RecordingScheduleDays,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_UserCalendarDays,
                            ImageType = ImageType.Calendar_Days_32x32,
                            ViewGenerator = vm => new ViewWrapper { View = new DayPageView { ViewModel = vm }, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_UserCalendarDays },
                            ViewModelGenerator = () => new DaysPageViewModel()
                        }
                },
                {
                    PageViewType.MapMarking,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Marking,
                            ImageType = ImageType.Marker_32x32,
                            ViewGenerator = vm =>
                                {
                                    // Reuses the view that ViewModelGenerator stored in the
                                    // captured local, so ViewModelGenerator must run before this
                                    // generator. If it has not run, temp is null and setting
                                    // ViewModel throws a NullReferenceException. Each call here
                                    // wraps whichever view the most recent ViewModelGenerator call
                                    // created, not a new one.
                                    var temp = MapMarkingDetailView;
                                    // If vm is the instance that ViewModelGenerator returned, the
                                    // view and its view model end up sharing the one
                                    // GarvanexImageMapDataFactory handed over there. For example,
                                    // view V is created, its factory F goes into the view model's
                                    // constructor, and here V.ViewModel is set to that view model.
                                    // A view model built elsewhere would be paired with a view
                                    // whose factory it was not given.
                                    temp.ViewModel = vm;
                                    // The wrapper gets temp, the value read from the captured
                                    // local at this moment. A later ViewModelGenerator call that
                                    // stores a new view in the local therefore does not change the
                                    // view this wrapper shows. The caption uses the same Marking
                                    // resource as the tab Text and as the geo map marking page, so
                                    // the two marking pages carry the same title.
                                    return new ViewWrapper { View = temp, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Marking};
                                },
                            ViewModelGenerator = () =>
                                {
                                    // The view is created here, not in ViewGenerator, because the
                                    // view model needs the view's GarvanexImageMapDataFactory as a
                                    // constructor argument. Storing the view in the captured local
                                    // hands that same instance to ViewGenerator. Calling this
                                    // generator again replaces the stored view.
                                    MapMarkingDetailView = new MapMarkingDetailView();
                                    // The view model gets the factory of the view just created, so
                                    // both work against the same factory instance.
                                    return new MapMarkingDetailViewModel(MapMarkingDetailView.GarvanexImageMapDataFactory);
                                }
                        }
                },
                {
                    PageViewType.GeoMapMarking,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Marking,
                            ImageType = ImageType.Marker_32x32,
                            ViewGenerator = vm =>
                                {
                                    // Same rule as the image map marking page:
                                    // GeoMapMarkingDetailView is only set once ViewModelGenerator
                                    // has run. Before that, temp is null and the ViewModel
                                    // assignment throws.
                                    var temp = GeoMapMarkingDetailView;
                                    // The assignment goes to the geo map view that is stored in
                                    // the captured local at call time. If ViewModelGenerator ran
                                    // twice before this, the first view it created is no longer
                                    // referenced here, and only the second gets a view model. For
                                    // example, views G1 and G2 are created in turn; this line sets
                                    // G2.ViewModel, and G1 is left without one.
                                    temp.ViewModel = vm;
                                    // Wraps the same instance that just received the view model.
                                    // The caption uses the shared Marking resource, matching the
                                    // tab Text and the image map marking page. As on the image map
                                    // page, holding temp means later changes to the captured local
                                    // do not swap the view inside this wrapper.
                                    return new ViewWrapper { View = temp, Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Marking};
                                },
                            ViewModelGenerator = () =>
                                {
                                    // Created before its view model because the view model takes
                                    // the view's GarvanexGeoMapDataFactory. The captured local
                                    // passes this instance on to ViewGenerator.
                                    GeoMapMarkingDetailView = new GeoMapMarkingDetailView();
                                    // Reads GarvanexGeoMapDataFactory from the view created one
                                    // line earlier. Because the local and its type share a name,
                                    // this member access resolves to the local instance. The view
                                    // model receives that factory at construction, so it and the
                                    // view stored in the local work with the same factory object
                                    // until ViewModelGenerator runs again and replaces both.
                                    return new GeoMapMarkingDetailViewModel(GeoMapMarkingDetailView.GarvanexGeoMapDataFactory);
                                }
                        }
                },
                {
                    PageViewType.ExternalServiceEventsAndActions,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalServiceEventsAndActions,
                            ImageType = ImageType.Event_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View =  new ExternalServiceEventsAndActionsPageView{ViewModel = vm},
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_ExternalServiceEventsAndActions
                                },
                            ViewModelGenerator = () => new ExternalServiceEventsAndActionsPageViewModel()
                        }
                },
                 { PageViewType.RelatedResources,
                    new ViewInfo
                        {
                            Text = Resources.GarvanexObjectView_GetDefaultViewInfo_RelatedResources,
                            ImageType = ImageType.CS_RESOURCE_32x32,
                            ViewGenerator = vm => new ViewWrapper
                                {
                                    View = new RelatedResourcesPageView {ViewModel = vm},
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_RelatedResources
                                },
                            ViewModelGenerator = () => new RelatedResourcesPageViewModel()
                        }
                 },
                  { PageViewType.FolderResources, new ViewInfo
                                                    {
                                                        Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Resources,
                                                        ImageType = ImageType.CS_RESOURCE_32x32,
                                                        ViewGenerator = vm => new FolderResourcesPageView
                                                                    {
                                                                        ViewModel = vm
                                                                    },
                                                        ViewModelGenerator = () => new FolderResourcesPageViewModel()
                                                    }
                      },
                  {
                      PageViewType.ChannelReplicationConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Replication_configuraton,
                              TextGenerator = (view, s) =>
                                  {
                                      // Inside this lambda, Text is the Text of this CsObjectView,
                                      // not of the ViewInfo being initialised. The ViewInfo's Text
                                      // stays at the resource value set above.
                                      Text = s;
                                      // Only a wrapped view has a Caption to keep in step. The
                                      // ViewGenerator below always returns a ViewWrapper, so this
                                      // check only fails if that generator changes.
                                      if (view is ViewWrapper)
                                          ((ViewWrapper)view).Caption = s;
                                  },
                              ImageType = ImageType.Replication_PP_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new ReplicationConfigurationView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Replication_configuraton
                                  },
                              ViewModelGenerator = () => new ReplicationConfigurationViewModel()
                          }
                  },
                  {
                      PageViewType.FileBasedReplicationConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Replication_configuraton,
                              TextGenerator = (view, s) =>
                                  {
                                      // Same text handling as the channel replication page: sets
                                      // this control's Text and, for a wrapped view, the wrapper
                                      // caption.
                                      Text = s;
                                      // The is test is false for a null view as well as for any
                                      // view that is not a ViewWrapper. In those cases only this
                                      // control's Text changes. For example,
                                      // TextGenerator(wrapper, "Replication A") sets both Text and
                                      // wrapper.Caption to "Replication A", while
                                      // TextGenerator(null, "Replication A") sets Text alone. An
                                      // unwrapped view keeps whatever caption it had.
                                      if (view is ViewWrapper)
                                          ((ViewWrapper)view).Caption = s;
                                  },
                              ImageType = ImageType.Replication_PP_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new FileBasedReplicationConfigurationView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Replication_configuraton
                                  },
                              ViewModelGenerator = () => new FileBasedReplicationConfigurationViewModel()
                          }
                  },
                  {
                    PageViewType.VideoConfiguration,
                    new ViewInfo
                    {
                  	Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Video_configuration,
                      ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                      ViewGenerator = vm => new VideoConfigurationView {ViewModel = vm},
                      ViewModelGenerator = () => new VideoConfigurationMapViewModel{Title = Resources.GarvanexObjectView_GetDefaultViewInfo_Video_configuration}
                      }
                  },
                  {
                      PageViewType.ChannelWebPageConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_WebPage_configuraton,
                              TextGenerator = (view, s) =>
                                  {
                                      // Same text handling as the replication pages: sets this
                                      // control's Text and, for a wrapped view, the wrapper
                                      // caption.
                                      Text = s;
                                      // Same test as on the replication pages: a wrapped view gets
                                      // its Caption set to s, and a null or unwrapped view leaves
                                      // only Text changed. The crosslink page that follows sets no
                                      // TextGenerator, so its tab keeps the static Text set in its
                                      // ViewInfo, and its wrapper keeps the caption given in its
                                      // ViewGenerator.
                                      if (view is ViewWrapper)
                                          ((ViewWrapper)view).Caption = s;
                                  },
                              ImageType = ImageType.Web_Page_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new WebPageDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_WebPage_configuraton
                                  },
                              ViewModelGenerator = () => new WebPageDetailViewModel()
                          }
                  },
                  {
                      PageViewType.ChannelVncPageConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_CrossLink_configuraton,
                              ImageType = ImageType.Cross_Link_Video_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new VncDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_CrossLink_configuraton
                                  },
                              ViewModelGenerator = () => new VncDetailViewModel()
                          }
                  },
                  {
                      PageViewType.DeviceUriBased,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_UriPage,
                              ImageType = ImageType.Cable643_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new UriPageDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_UriPage
                                  },
                              ViewModelGenerator = () => new UriPageDetailViewModel()
                          }
                  },
                   {
                       PageViewType.DeviceOnvif,
                       new ViewInfo
                           {
                               Text = Resources.GarvanexObjectView_GetDefaultViewInfo_DeviceOnvif_configuraton,
                               ImageType = ImageType.Device_ONVIF_32x32,
                               ViewGenerator = vm => new ViewWrapper
                                   {
                                       View = new OnvifPageView { ViewModel = vm },
                                       Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_DeviceOnvif_configuraton
                                   },
                               ViewModelGenerator = () => new OnvifPageViewModel()
                           }
                   },
                    {
                      PageViewType.DeviceMobotixVaxAlprOnvifPlugin,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_MobotixVaxAlprOnvifPlugin_configuraton,
                              ImageType = ImageType.Device_ONVIF_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new MobotixVaxAlprOnvifPluginPageView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_MobotixVaxAlprOnvifPlugin_configuraton
                                  },
                              ViewModelGenerator = () => new MobotixVaxAlprOnvifPluginPageViewModel()
                          }
                  },
                  {
                      PageViewType.DevicePanasonicAiRelayMapping,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_PanasonicAiRelayMapping,
                              ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new PanasonicAiRelayMappingPageView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_PanasonicAiRelayMapping
                                  },
                              ViewModelGenerator = () => new PanasonicAiRelayMappingPageViewModel()
                          }
                  },
                  {
                      PageViewType.ChannelVideFileConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoFile_configuraton,
                              ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new VideoFileDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_VideoFile_configuraton
                                  },
                              ViewModelGenerator = () => new VideoFileDetailViewModel()
                          }
                  },
                  {
                      PageViewType.ChannelRtspDeviceConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_RtspDevice_configuraton,
                              ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new RtspDeviceDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_RtspDevice_configuraton
                                  },
                              ViewModelGenerator = () => new RtspDeviceDetailViewModel()
                          }
                  },
                  {
                      PageViewType.ChannelRtspConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Rtsp_configuraton,
                              ImageType = ImageType.CS_RTSP_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new RtspDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Rtsp_configuraton
                                  },
                              ViewModelGenerator = () => new RtspDetailViewModel()
                          }
                  },
                   {
                       PageViewType.ChannelEdgeConfiguration,
                       new ViewInfo
                           {
                               Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Edge_configuraton,
                               ImageType = ImageType.CS_RTSP_32x32,
                               ViewGenerator = vm => new ViewWrapper
                                   {
                                       View = new EdgeDetailView { ViewModel = vm },
                                       Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Edge_configuraton
                                   },
                               ViewModelGenerator = () => new EdgeDetailViewModel()
                           }
                   },
                  {
                      PageViewType.ChannelEventsConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Events_configuraton,
                              ImageType = ImageType.Event_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new EventsDetailView   { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Events_configuraton
                                  },
                              ViewModelGenerator = () => new EventsDetailViewModel()
                          }
                  },
                  {
                      PageViewType.ChannelVcaConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Vca_configuraton,
                              ImageType = ImageType.Tamper_Detection_32x32,
                              ViewGenerator = vm => new ViewWrapper
                                  {
                                      View = new VideoAnalyticsDetailView { ViewModel = vm },
                                      Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Vca_configuraton
                                  },
                              ViewModelGenerator = () => new VideoAnalyticsDetailViewModel(),
                              BannerViewGenerator = () => new ViewWrapper
                                {
                                    View = new TableViewBannerView
                                    {
                                        ViewModel =
                                            new TableViewBannerViewModel(
                                            new InformationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_Vca_configuraton, Resources.VideoAnalyicsView_TableViewBanner_Infomration_Content.ToUi()),
                                            new LimitiationViewModel(Resources.GarvanexObjectView_GetDefaultViewInfo_Vca_configuraton, Resources.VideoAnalyicsView_TableViewBanner_Limitiation_Content.ToUi())
                                            )
                                    },
                                    Caption = Resources.GarvanexObjectView_GetDefaultViewInfo_Vca_configuraton
                                }
                          }
                  },
                  {
                      PageViewType.ChannelDataSourceConfiguration,
                      new ViewInfo
                          {
                              Text = Resources.GarvanexObjectView_GetDefaultViewInfo_DataSource_configuration,
                              ImageType = ImageType.CS_ONVIF_CHANNEL_32x32,
                              ViewGenerator = vm => new DataSourceConfigurationView { ViewModel = vm },
                              ViewModelGenerator = () => new DataSourceConfigurationViewModel { Title = Resources.GarvanexObjectView_GetDefaultViewInfo_DataSource_configuration }
                          }
                  },
            };

			// The indexer throws KeyNotFoundException for any PageViewType not listed above.
			// Details is listed with a null ViewInfo, so callers receive null for it instead of an
			// exception. Adding the same key twice in the initializer throws ArgumentException
			// when this method runs.
			return viewInfoDictionary[viewType];
		}

		/// <summary>
		/// Builds and opens a new related-items menu on each click. Its items are bound to the
		/// actions the view model returns at that moment.
		/// </summary>
		private void _relatedDropDown_Click(object sender, EventArgs e)
		{
			// Without a bound view model there are no related items to ask for, so a click does
			// nothing.
			if (!IsBound)
				return;

			// ViewModel must implement IGarvanexObjectViewModel, otherwise this cast throws
			// InvalidCastException. The action list is fetched on every click, so the menu
			// reflects the view model's state at that moment.
			var relatedItemsActions = ((IGarvanexObjectViewModel) ViewModel).GetRelatedItemsActions();

			// A null list means there is nothing to offer. The bindings of any earlier menu are
			// left untouched.
			if (relatedItemsActions == null)
				return;

			// Drops the bindings of the previously opened menu before building a new one. Without
			// this, every click would leave another set of menu bindings registered.
			if (_menuControlBindings != null)
				ControlBindings.Unregister(_menuControlBindings);
			// A new set is made on each click, so each menu is bound only through its own set. The
			// field keeps it so menu_CloseUp can unregister it.
			_menuControlBindings = new ControlBindings(_relatedDropDown);
			// Registers the new set through ControlBindings, the same name the binding handlers
			// use for the view's own bindings. The set stays registered until Unregister is called
			// on it in menu_CloseUp or at the start of a later click. Registering before
			// CreatePopupMenu means the set is already in place when that method registers the
			// menu and adds item bindings to it.
			ControlBindings.Register(_menuControlBindings);

			// With an empty action list no menu is built. The set just registered stays registered
			// until the next click unregisters it.
			var dxPopupMenu = CreatePopupMenu(relatedItemsActions, _menuControlBindings);

			// A null menu means the action list was empty. No CloseUp handler is attached and
			// nothing is shown, so menu_CloseUp does not run for this click. A later click that
			// gets a non-null list unregisters the set left in the field. A null list, by
			// contrast, returned earlier and left the previous set in place.
			if (dxPopupMenu == null)
				return;

			// The handler unregisters the menu bindings once the menu closes and then detaches
			// itself from this menu.
			dxPopupMenu.CloseUp += menu_CloseUp;

			// The menu is painted with the default look and feel, so it follows the skin the rest
			// of the application uses.
			var look = UserLookAndFeel.Default;
			// Positions the menu relative to the button, one pixel below its bottom edge. For a
			// button 24 pixels tall the menu opens at (0, 25).
			var point = new Point(0, _relatedDropDown.Height + 1);
			((IDXDropDownControl)dxPopupMenu).Show(new SkinMenuManager(look), _relatedDropDown, point);
		}

		/// <summary>
		/// Builds one menu item per action, in the order given. actions must not be null, because
		/// Any() on null throws ArgumentNullException; the caller checks for null first. Returns
		/// null for an empty list.
		/// </summary>
		private DXPopupMenu CreatePopupMenu(IList<UserAction> actions, ControlBindings controlBindings)
		{
			// An empty list yields no menu; the caller treats null as nothing to show.
			if (!actions.Any())
				return null;

			// A new menu is created per call and not reused, so items from an earlier click cannot
			// carry over. MenuViewType.Menu is set on the menu before any item is added. Items are
			// appended in the order of the action list, which becomes the order shown.
			var popupMenu = new DXPopupMenu { MenuViewType = MenuViewType.Menu };
			// The menu and all its item bindings go into the one set the caller passes in. That
			// set is what menu_CloseUp and the next click unregister.
			controlBindings.Register(popupMenu);

			// Each action gets its own item, even if the same action appears twice; a repeated
			// action yields two items bound to the same object. Every item receives one command
			// binding and two property bindings. For example, 3 actions give 3 items and 9 item
			// bindings, all in controlBindings, plus the registration of the menu itself.
			foreach (var action in actions)
			{
				// The item is created with no caption or image of its own. Both come only from the
				// bindings added below, so removing them would leave blank items in the menu.
				var item = new DXMenuItem();
				// Binds the item to the action as its command, which is what choosing the item
				// acts on.
				controlBindings.AddCommandBinding(item, action, BindingOptions.DoCommand, null);
				// Caption and Image follow the action's Text and Image while the menu is open, so
				// an action that changes its text or image updates the item it is shown on.
				controlBindings.AddNotifyPropertyChangedBinding(item, x => x.Caption, action, x => x.Text,null, null,
																ControlUpdateMode.OnPropertyChanged,
																ControlUpdateMode.OnPropertyChanged);
				// Same form as the caption binding, applied to the image. The item's Image follows
				// the action's Image in both update directions configured here, so an action that
				// changes its image while the menu is open updates its item.
				controlBindings.AddNotifyPropertyChangedBinding(item, x => x.Image, action, x => x.Image, null, null,
																ControlUpdateMode.OnPropertyChanged,
																ControlUpdateMode.OnPropertyChanged);
				// The item is added only after all three of its bindings exist. The position of an
				// action in the list matches the position of its item in the menu; for example,
				// the action at index 2 becomes the third item.
				popupMenu.Items.Add(item);
			}
			// The menu returned here holds at least one item, because an empty list returned null
			// above. The caller attaches CloseUp to this menu and shows it.
			return popupMenu;
		}

		/// <summary>
		/// Runs each time a view model is bound to this view, so it must not assume any binding
		/// from an earlier view model survives.
		/// </summary>
		private void GarvanexObjectView_ViewModelBinding(object sender, EventArgs e)
		{
			// ViewModel is cast to ICSObjectViewModel here, while the click handler casts it to
			// IGarvanexObjectViewModel. A view model used with the button therefore has to satisfy
			// both casts: the first on every bind, the second on each click made while bound.
			var thisViewModel = (ICSObjectViewModel)ViewModel;
			// The button is shown only while the view model's ShowRelatedItems is true. The
			// binding is re-added on every bind, because unbinding clears all bindings.
			ControlBindings.AddBinding(_relatedDropDown, x => x.Visible, thisViewModel, x => x.ShowRelatedItems, null, null, DataSourceUpdateMode.OnPropertyChanged, false);

		}

		/// <summary>
		/// Runs when the view model is detached. The next bind re-creates the bindings it needs.
		/// </summary>
		private void CsObjectView_ViewModelUnbinding(object sender, EventArgs e)
		{
			// Removes every binding in this view's ControlBindings, including the button
			// visibility binding added when the view model was bound.
			ControlBindings.Clear();
		}


		/// <summary>
		/// Closing the menu ends the use of its item bindings, so they are unregistered here
		/// instead of waiting for the next click.
		/// </summary>
		private void menu_CloseUp(object sender, EventArgs e)
		{
			((DXPopupMenu)sender).CloseUp -= menu_CloseUp;
			// Unregisters the set stored in the field. After a click that showed a menu, that
			// field holds the set built for that menu. The handler is detached from the menu just
			// before this, so a further CloseUp raised by the same menu object does not reach this
			// method again.
			if (_menuControlBindings != null)
				ControlBindings.Unregister(_menuControlBindings);
		}
		/// <summary>
		/// Disposes the designer container along with the control. components is only null if
		/// InitializeComponent has not run.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// disposing is true when the call comes from Dispose rather than a finalizer. Only
			// then are managed components released. The null check covers a control whose
			// InitializeComponent did not get as far as creating the container.
			if (disposing && (components != null))
			{
				// Disposing the container also disposes any component that was added to it.
				components.Dispose();
			}
			// The base Dispose runs in both cases, so the base view releases its own resources
			// whether or not disposing is true. It is called after the container is disposed, so
			// this class's components are released first.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while _leftFlow and the button are added to the inherited
		/// LeftCommandPanel, and resumed in reverse order at the end. Sizes and positions come from
		/// the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsObjectView));
			this._leftFlow = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
			this._relatedDropDown = new Garvanex.Controls.Controls.GarvanexDropDownButton();
			this.LeftCommandPanel.SuspendLayout();
			this._leftFlow.SuspendLayout();
			this.SuspendLayout();
			// 
			// LeftCommandPanel
			// 
			this.LeftCommandPanel.Controls.Add(this._leftFlow);
			// 
			// _leftFlow
			// 
			this._leftFlow.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Default;
			resources.ApplyResources(this._leftFlow, "_leftFlow");
			this._leftFlow.Controls.Add(this._relatedDropDown);
			this._leftFlow.Name = "_leftFlow";
			// 
			// _relatedDropDown
			// 
			this._relatedDropDown.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DropDownButton;
			this._relatedDropDown.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Default;
			resources.ApplyResources(this._relatedDropDown, "_relatedDropDown");
			this._relatedDropDown.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this._relatedDropDown.Name = "_relatedDropDown";
			this._relatedDropDown.Click += new System.EventHandler(this._relatedDropDown_Click);
			// 
			// CsObjectView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CsObjectView";
			this.LeftCommandPanel.ResumeLayout(false);
			this._leftFlow.ResumeLayout(false);
			this._leftFlow.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}

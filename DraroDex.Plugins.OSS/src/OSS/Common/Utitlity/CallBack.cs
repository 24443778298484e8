/*
 * Lets screens and view models signal each other without holding references to each other: a
 * sender calls one of the static methods, and every handler attached to the matching static event
 * runs synchronously on the caller's thread before the method returns. Most events carry no data.
 * The search-reload, preset-delete, loading-state and OCR-name events pass their arguments
 * straight through. CheckExistsVideoDemo is the only one that returns a handler's answer.
 * SetLocalModeCameras raises no event; instead it rebuilds the camera list held by
 * DraroDexFactory, which other code reads afterwards.
 */
using static DraroDex.Plugins.OSS.Common.Constants;
namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    using DraroDex.Plugins.OSS.Common;
    using DraroDex.Plugins.OSS.Domain.Models;
    using DraroDex.Plugins.OSS.Domain.Response.Models;
    using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
    using DraroDex.Plugins.OSS.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Static relay of UI notifications between screens. Each method raises its event only when
    /// something is subscribed, so a call with no listener does nothing. Handlers stay attached
    /// until they are removed, because the events are static.
    /// </summary>
    public static class CallBack
    {
        public delegate void OnHandleAddPlaybackDemoEventHandler();


        public delegate void OnHandleResearchThumbnailEventHandler(Guid searchId, AlarmItemViewModel alarm, SystemType systemType, bool optionSearch = false, bool isResearchPhoto = false);


        public delegate void OnHandleSetPopupMessageWitdhEventHandler();


        public delegate void OnHandleOpenFilterAreaEventHandler();

        public delegate void OnHandleChangeButtonSearchBackgroundEventHandler();
        /// <summary>
        /// The null default applies only when a handler is invoked directly through this delegate
        /// type. ChangeOCRDisplayFilterNameCB always supplies ocrName, so handlers receive null
        /// only when its caller passes null.
        /// </summary>
        public delegate void OnHandleSupportedCameraTextChangeEventHandler(string ocrName = null);


        public delegate void OnHandleCollapsedFilterAreaEventHandler();


        public delegate void OnRefreshFilterStatusControlEventHandler();


        public delegate void OnHandleUpdateConfigurationEventHandler();


        public delegate void OnHandleStartUpCalendarEventEventHandler();

        public delegate void OnHandleScrollToTopEventHandler();

        /// <summary>
        /// The handler reports whether a demo video exists for the thumbnail and can return its
        /// path through filePath.
        /// </summary>
        public delegate bool OnHandleCheckExistsVideoDemoEventHandler(BaseThumbnail thumbnail, ref string filePath);

        public static event OnHandleAddPlaybackDemoEventHandler OnHandleAddPlaybackDemoEvent;

        public delegate void OnHandleDataLoadingEventHandler(bool isLoading);

        /// <summary>Raised when a screen starts (true) or ends (false) a long data load.</summary>
        public static event OnHandleDataLoadingEventHandler OnHandleDataLoadingEvent;

        /// <summary>
        /// Calls to ShowDataLoadingCB and HiddenLoadingCB are not counted, and each raises its own
        /// value at once. If two loads overlap, the first HiddenLoadingCB already tells subscribers
        /// false while the second load is still running.
        /// </summary>
        public static void ShowDataLoadingCB()
        {
            // The null-conditional Invoke has the same effect as the explicit null checks used by
            // the other methods here.
            OnHandleDataLoadingEvent?.Invoke(true);
        }

        public static void HiddenLoadingCB()
        {
            OnHandleDataLoadingEvent?.Invoke(false);
        }

        public static event OnRefreshFilterStatusControlEventHandler OnRefreshFilterStatusControlEvent;
        public static event OnHandleSupportedCameraTextChangeEventHandler OnHandleSupportedCameraTextChangeEvent;
        public static event OnHandleStartUpCalendarEventEventHandler OnHandleStartUpCalendarEvent;
        /// <summary>
        /// Handlers of this event return a value. All attached handlers run in turn and share the
        /// same ref filePath, so a later handler sees any path an earlier one wrote.
        /// </summary>
        public static event OnHandleCheckExistsVideoDemoEventHandler OnHandleCheckExistsVideoDemoEvent;
        public static event OnHandleResearchThumbnailEventHandler OnHandleResearchThumbnailEvent;
        public static event OnHandleSetPopupMessageWitdhEventHandler OnHandleSetPopupMessageWitdhEvent;
        public static event OnHandleCollapsedFilterAreaEventHandler OnHandleCollapsedFilterAreaEvent;
        public static event OnHandleOpenFilterAreaEventHandler OnHandleOpenFilterAreaEvent;
        public static event OnHandleChangeButtonSearchBackgroundEventHandler OnHandleChangeButtonSearchBackgroundEvent;
        public static event OnHandleUpdateConfigurationEventHandler OnHandleUpdateConfigurationEvent;

        /// <summary>
        /// Handlers receive the WPF MenuItem itself, so reading or changing its properties has to
        /// happen on the thread that owns the control.
        /// </summary>
        public static event OnHandleDeletePresetEventHandler OnHandleDeletePresetEvent;
        public delegate void OnHandleDeletePresetEventHandler(MenuItem item);

        public static event OnHandleScrollToTopEventHandler OnHandleScrollToTop;
        public static event OnHandleScrollToCenterTimelineEventHandler OnHandleScrollToCenterTimeline;
        public static event OnHandleMoveScrollViewerToUpEventHandler OnHandleMoveScrollViewerToUp;
        public static event OnHandleScrollThumbnailResultToTopEventHandler OnHandleScrollThumbnailResultToTop;
        public static event OnHandleScrollThumbnailTimeLineEventHandler OnHandleScrollThumbnailTimeLineToCenter;

        /// <summary>
        /// Raised only by SearchTimelineChangelayout, just as PastEventAlarmResultSizeChanged is
        /// raised only by PastEventLayoutChange. Neither event carries any size or layout values.
        /// </summary>
        public static event OnHandleSearchTimelineLayoutChange SearchTimelineLayoutChange;
        public delegate void OnHandleSearchTimelineLayoutChange();

        //Past Event
        public static event OnHandlePastEventAlarmResultSizeChanged PastEventAlarmResultSizeChanged;

        public delegate void OnHandlePastEventAlarmResultSizeChanged();

        public delegate void OnHandleScrollThumbnailResultToTopEventHandler();

        public delegate void OnHandleScrollThumbnailTimeLineEventHandler();

        public delegate void OnHandleScrollToCenterTimelineEventHandler();

        public delegate void OnHandleMoveScrollViewerToUpEventHandler();

        /// <summary>
        /// An exception thrown by one handler propagates to the caller of the method that raised
        /// the event, and handlers attached after it do not run. This is true of every method in
        /// this class that raises an event.
        /// </summary>
        public static void AddPlaybackDemoCB()
        {
            if (OnHandleAddPlaybackDemoEvent != null)
            {
                OnHandleAddPlaybackDemoEvent();
            }
        }

        public static void ChangeOCRDisplayFilterNameCB(string ocrName)
        {
            if (OnHandleSupportedCameraTextChangeEvent != null)
            {
                OnHandleSupportedCameraTextChangeEvent(ocrName);
            }
        }


        /// <summary>
        /// Forwards every argument unchanged, including the defaults, so subscribers see the same
        /// optionSearch and isResearchPhoto values the caller chose.
        /// </summary>
        public static void ResearchThumbnailCB(Guid searchId, AlarmItemViewModel alarm, Constants.SystemType systemType, bool optionSearch = false, bool isResearchPhoto = false)
        {
            // Handlers run in the order they were attached. A handler that starts a lengthy search
            // therefore holds up the caller until it returns.
            if (OnHandleResearchThumbnailEvent != null)
            {
                OnHandleResearchThumbnailEvent(searchId, alarm, systemType, optionSearch, isResearchPhoto);
            }
        }

        public static void RefreshFilterStatusControlCB()
        {
            if (OnRefreshFilterStatusControlEvent != null)
            {
                OnRefreshFilterStatusControlEvent();
            }
        }


        public static void SetPopupMessageWitdhCB()
        {
            if (OnHandleSetPopupMessageWitdhEvent != null)
            {
                OnHandleSetPopupMessageWitdhEvent();
            }
        }

        public static void ChangeButtonSearchBackgroundCB()
        {
            if (OnHandleChangeButtonSearchBackgroundEvent != null)
            {
                OnHandleChangeButtonSearchBackgroundEvent();
            }
        }

        public static void DeletePresetCB(MenuItem item)
        {
            if (OnHandleDeletePresetEvent != null)
            {
                OnHandleDeletePresetEvent(item);
            }
        }

        /// <summary>
        /// Returns false when nothing is subscribed. With several subscribers, only the last
        /// handler's result is returned. The path the handler sets is discarded here.
        /// </summary>
        public static bool CheckExistsVideoDemo(BaseThumbnail thumbnail)
        {
            string filePath = String.Empty;
            // The && short-circuits, so the event is invoked only when at least one handler is
            // attached.
            return OnHandleCheckExistsVideoDemoEvent != null && OnHandleCheckExistsVideoDemoEvent(thumbnail, ref filePath);
        }

        public static void StartupCalendarCB()
        {
            if (OnHandleStartUpCalendarEvent != null)
            {
                OnHandleStartUpCalendarEvent();
            }
        }

        public static void OpenFilterAreaCB()
        {
            if (OnHandleOpenFilterAreaEvent != null)
            {
                OnHandleOpenFilterAreaEvent();
            }
        }

        public static void CollapsedFilterAreaCB()
        {
            if (OnHandleCollapsedFilterAreaEvent != null)
            {
                OnHandleCollapsedFilterAreaEvent();
            }
        }

        public static void UpdateConfigurationCB()
        {
            if (OnHandleUpdateConfigurationEvent != null)
            {
                OnHandleUpdateConfigurationEvent();
            }
        }

        public static void ScrollToTopCB()
        {
            if (OnHandleScrollToTop != null)
            {
                OnHandleScrollToTop();
            }
        }

        public static void ScrollToCenterCB()
        {
            if (OnHandleScrollToCenterTimeline != null)
            {
                OnHandleScrollToCenterTimeline();
            }
        }

        public static void MoveScrollViewerToUpCB()
        {
            if (OnHandleMoveScrollViewerToUp != null)
            {
                OnHandleMoveScrollViewerToUp();
            }
        }

        public static void ScrollThumbnailResultToTop()
        {
            if (OnHandleScrollThumbnailResultToTop != null)
            {
                OnHandleScrollThumbnailResultToTop();
            }
        }

        public static void ScrollThumbnailTimelineToCenter()
        {
            if (OnHandleScrollThumbnailTimeLineToCenter != null)
            {
                OnHandleScrollThumbnailTimeLineToCenter();
            }
        }

        public static void SearchTimelineChangelayout()
        {
            if (SearchTimelineLayoutChange != null)
            {
                SearchTimelineLayoutChange();
            }
        }

        public static void PastEventLayoutChange()
        {
            if (PastEventAlarmResultSizeChanged != null)
            {
                PastEventAlarmResultSizeChanged();
            }
        }

        /// <summary>
        /// Replaces the shared camera list rather than merging into it. A null or empty input
        /// leaves the list empty.
        /// </summary>
        public static void SetLocalModeCameras(List<LocalModeCamera> localModeCameras)
        {
            // Clearing first keeps cameras from an earlier call from surviving alongside the new
            // set.
            if (DraroDexFactory.CamerasInfoItems.Count > 0)
            {
                // Clearing an empty list would also do nothing, so the Count check only skips a
                // no-op call. Because the list is shared through DraroDexFactory, readers see it
                // empty from here until the loop below refills it.
                DraroDexFactory.CamerasInfoItems.Clear();
            }

            // Null is tested before Count is read, so a null argument leaves the list cleared
            // without throwing.
            if (localModeCameras != null && localModeCameras.Count > 0)
            {
                // Cameras are appended in input order. Capability is split directly, so a camera
                // whose Capability is null throws NullReferenceException. In that case the cameras
                // added before it stay in the list and the rest are never added.
                foreach (var camera in localModeCameras)
                {
                    // Capability is a comma-separated list. For example, "a, b" becomes ["a", "b"]
                    // after trimming. Every camera gets the fixed HTTP port 8080, whatever the
                    // source says.
                    CamerasInfoItem tmpCam = new CamerasInfoItem()
                    {
                        CameraId = camera.CameraID,
                        CameraName = camera.CameraName,
                        CameraModel = camera.CameraModel,
                        CameraIP = camera.CameraIP,
                        AICapability = camera.Capability.Split(',').Select(item => item.Trim()).ToList(),
                        HttpPort = "8080",
                        CommunicationMode = camera.CommunicationMode
                };
                    // CameraID is copied as given, and nothing here checks for duplicates, so two
                    // inputs with the same ID both end up in the list.
                    DraroDexFactory.CamerasInfoItems.Add(tmpCam);
                }
            }
        }
    }
}

/*
 * Hosts a two-tab plugin workspace over an iAGPluginViewModel: a recording search tab and an event
 * monitor tab. It hands the view model the grids where each tab's results go. The view listens on
 * static CallBack events for a re-search request from an alarm, for opening and collapsing the
 * filter area, and for a data-loading flag. A re-search request carries a Guid and is acted on
 * only by the view whose FormId matches; that view switches to the search tab, resets the filter
 * and time range, and starts a search built from the alarm's kind. Tab changes set the global
 * Utilities.PluginWorkspaceType and switch which view model area is visible.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using ThumbnailResponses = DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Views
{
    public partial class iAGPluginView : UserControl
    {
        /// <summary>
        /// Same object as DataContext after construction; the tab and re-search handlers read
        /// DataContext rather than this field.
        /// </summary>
        private iAGPluginViewModel ViewModel;

        /// <summary>
        /// New random value per instance, also stored in GridResultEvent.Tag; ResearchThumbnail
        /// ignores any raise whose id differs from it.
        /// </summary>
        public Guid FormId { get; set; }

        public iAGPluginView()
        {
            InitializeComponent();
            FormId = Guid.NewGuid();
            GridResultEvent.Tag = FormId;
            ViewModel = new iAGPluginViewModel();
            DataContext = ViewModel;
            // Both result grids are handed to the view model here and handed over again on every
            // switch to tab 0 or 1.
            ViewModel.SearchViewModel.ResultContentLayout = GridResultContent;
            ViewModel.EventViewModel.ResultContentLayout = GridResultEvent;
            // Subscriptions on static events hold a reference to this instance; UserControl_Loaded
            // removes and re-adds them so each handler stays attached once.
            CallBack.OnHandleResearchThumbnailEvent += ResearchThumbnail;
            CallBack.OnHandleOpenFilterAreaEvent += OpenFilterArea;
            CallBack.OnHandleCollapsedFilterAreaEvent += CollapsedpeFilterArea;
            CallBack.OnHandleDataLoadingEvent += ShowDataLoading;
            // Runs the version warning and the runtime install check on the first successful load.
            Loaded += IAGPluginView_Loaded;
        }

        /// <summary>
        /// Same setup as the parameterless constructor but around a caller-supplied view model; a
        /// null viewModel fails at the first layout assignment, before DataContext is set.
        /// </summary>
        public iAGPluginView(iAGPluginViewModel viewModel)
        {
            InitializeComponent();
            FormId = Guid.NewGuid();
            GridResultEvent.Tag = FormId;
            viewModel.EventViewModel.ResultContentLayout = GridResultEvent;
            viewModel.SearchViewModel.ResultContentLayout = GridResultContent;
            ViewModel = viewModel;
            DataContext = ViewModel;
            CallBack.OnHandleResearchThumbnailEvent += ResearchThumbnail;
            CallBack.OnHandleOpenFilterAreaEvent += OpenFilterArea;
            CallBack.OnHandleCollapsedFilterAreaEvent += CollapsedpeFilterArea;
            CallBack.OnHandleDataLoadingEvent += ShowDataLoading;
            Loaded += IAGPluginView_Loaded;
        }

        /// <summary>Shows the loading mark of the past-event tab while its timeline loads.</summary>
        private void ShowDataLoading(bool isLoading)
        {
            // Dispatcher.Invoke runs the change on this control's UI thread and waits for it, so
            // the event can be raised from a worker thread; true shows the mark, false collapses
            // it.
            Dispatcher.Invoke(() => LoadingIconPastEventTab.Visibility = isLoading ? Visibility.Visible : Visibility.Collapsed);
        }

        private void IAGPluginView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // HasNewerDraroDexServer is a static flag, so each view instance shows the warning
                // on its first load while the flag is true.
                if (AIPluginViewModel.HasNewerDraroDexServer)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.DraroDexWarningVersionMessage, Properties.Resources.DraroDex, Constants.MessageLayoutType.OKLayout, null, true, null, true));
                    }));
                }
                Utilities.InstallVcRedistIfMissing();
                // Detaching only after both steps succeed means an exception leaves the handler
                // attached, so the warning and install are tried again on the next Loaded.
                Loaded -= IAGPluginView_Loaded;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void OpenFilterArea()
        {
            // BorderExtend and BorderCollapse are kept opposite, so exactly one of them is visible
            // after either method runs.
            BorderExtend.Visibility = Visibility.Visible;
            BorderCollapse.Visibility = Visibility.Collapsed;
        }

        public void CollapsedpeFilterArea()
        {
            BorderExtend.Visibility = Visibility.Collapsed;
            BorderCollapse.Visibility = Visibility.Visible;
        }

        private void ExpandPanelButton_Click(object sender, RoutedEventArgs e)
        {
            CallBack.OpenFilterAreaCB();
        }

        private void ControlTabName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An exact type match is required, so a view model derived from iAGPluginViewModel, or
            // a null DataContext, makes the handler do nothing.
            if (DataContext != null && DataContext.GetType() == typeof(iAGPluginViewModel))
            {
                var tabControl = sender as TabControl;
                var viewModel = (iAGPluginViewModel)DataContext;
                if (tabControl != null)
                {
                    // Index 0 is the recording search tab and index 1 the event monitor; any other
                    // index changes nothing.
                    if (tabControl.SelectedIndex == 0)
                    {
                        Utilities.PluginWorkspaceType = Constants.PluginWorkspaceType.RecordingSearch;
                        viewModel.ForensicViewVisibility = Visibility.Visible;
                        viewModel.EventViewVisibility = Visibility.Collapsed;
                        viewModel.EventViewModel.ResultContentLayout = GridResultEvent;
                        viewModel.SearchViewModel.ResultContentLayout = GridResultContent;
                        return;
                    }
                    if (tabControl.SelectedIndex == 1)
                    {
                        // The net effect is that IsFirstTimeOpenApp becomes true once the event
                        // tab is shown; UserControl_Loaded sets it back to false.
                        if (!Utilities.IsFirstTimeOpenApp)
                        {
                            Utilities.IsFirstTimeOpenApp = true;
                        }
                        Utilities.PluginWorkspaceType = Constants.PluginWorkspaceType.EventMonitor;
                        viewModel.ForensicViewVisibility = Visibility.Collapsed;
                        viewModel.EventViewVisibility = Visibility.Visible;
                        viewModel.EventViewModel.ResultContentLayout = GridResultEvent;
                        viewModel.SearchViewModel.ResultContentLayout = GridResultContent;
                    }
                }
            }
        }

        public void ResearchThumbnail(Guid id, AlarmItemViewModel alarm, Constants.SystemType systemType, bool optionSearch = false, bool isResearchPhoto = false)
        {
            try
            {
                // The event is static, so every subscribed view receives each raise; this check
                // limits the work to the view the id belongs to.
                if (FormId != id)
                {
                    return;
                }
                // Selecting the search tab raises SelectionChanged when the index actually
                // changes, which sets the workspace type to RecordingSearch before the search
                // starts.
                ControlTabName.SelectedIndex = 0;
                // If DataContext is not an iAGPluginViewModel, this is null and the next line
                // throws; the catch below logs it and nothing is searched.
                var viewModel = DataContext as iAGPluginViewModel;
                // The discarded cast acts only as a type check: a non-null DataContext of another
                // type throws InvalidCastException here, before the filter is cleared.
                _ = (DateTimeViewModel)viewModel.ForensicView.SearchTimeControlNew.DataContext;
                viewModel.SearchViewModel.ClearFilter();
                viewModel.ForensicView.SearchTimeControlNew.InitializeSelectedDates();
                // Sets the time-range combo to its second entry after the dates are reinitialized,
                // so each re-search starts from the same range.
                viewModel.ForensicView.SearchTimeControlNew.cmbTimeRange.SelectedIndex = 1;
                // Each case casts the alarm to its own subtype, and a mismatched alarm throws and
                // is logged by the catch. System types with no case get only the tab, filter and
                // date reset above.
                switch (systemType)
                {
                    case Constants.SystemType.People:
                        {
                            viewModel.SearchViewModel.IsShowPeopleSearch = true;
                            var peopleAlarm = (PeopleAlarmViewModel)alarm;
                            // A photo re-search takes priority over optionSearch. With
                            // optionSearch the alarm's full attribute list is searched; otherwise
                            // GetAttributesSimilarLessMissResult first reduces the list and the
                            // third argument is true.
                            if (isResearchPhoto)
                            {
                                viewModel.SearchViewModel.ReSearchPeoplePhotoByObjectID(peopleAlarm.Base64Detection, peopleAlarm.ObjectID, peopleAlarm.CameraInfo.CameraID, peopleAlarm.DateTimeToUtc, peopleAlarm.SimilarityPhotoSearch);
                            }
                            else if (optionSearch)
                            {
                                viewModel.SearchViewModel.ResearchPeople(peopleAlarm.PeopleAttributes, systemType, false, "");
                            }
                            else
                            {
                                List<ThumbnailResponses.HighScoreAttribute> attributes = ResponseWrapper.GetAttributesSimilarLessMissResult(peopleAlarm.PeopleAttributes);
                                viewModel.SearchViewModel.ResearchPeople(attributes, systemType, true, "");
                            }
                            break;
                        }
                    case Constants.SystemType.Face:
                        {
                            viewModel.SearchViewModel.IsShowFaceSearch = true;
                            // Face search uses only the detection image from the base alarm type,
                            // with no cast.
                            var faceThumbnail = new FaceThumbnail { ThumbnailBase64 = alarm.Base64Detection };
                            viewModel.SearchViewModel.ResearchFace(faceThumbnail);
                            break;
                        }
                    case Constants.SystemType.Vehicle:
                        {
                            viewModel.SearchViewModel.IsShowVehicleSearch = true;
                            var vehicleAlarm = (VehicleAlarmViewModel)alarm;
                            viewModel.SearchViewModel.ResearchVehicle(vehicleAlarm.VehicleAttributes, systemType, "");
                            break;
                        }
                    case Constants.SystemType.LPR:
                        {
                            viewModel.SearchViewModel.IsShowLPRSearch = true;
                            // The discarded cast only checks that this is an LPR alarm; the plate
                            // number is read from the base type.
                            _ = (LPRAlarmViewModel)alarm;
                            // Only the plate number is filled into the response wrapper; no other
                            // detection fields are set.
                            var lprResponse = new ThumbnailResponses.ThumbnailResponse
                            {
                                ResultBody = new ThumbnailResponses.DetectInfoThumbnailResponse
                                {
                                    LicensePlateNumber = new ThumbnailResponses.LicensePlateNumberThumbnailResponse { PlateNumber = alarm.PlateNumber }
                                }
                            };
                            viewModel.SearchViewModel.ResearchLPR(lprResponse, "");
                            break;
                        }
                    case Constants.SystemType.Genesis:
                        {
                            // Genesis and Container alarms both show the vehicle search panel, and
                            // each wraps its plate number the same way as LPR before calling its
                            // own search method.
                            viewModel.SearchViewModel.IsShowVehicleSearch = true;
                            var ocrAlarm = (OCRAlarmViewModel)alarm;
                            var ocrResponse = new ThumbnailResponses.ThumbnailResponse
                            {
                                ResultBody = new ThumbnailResponses.DetectInfoThumbnailResponse
                                {
                                    LicensePlateNumber = new ThumbnailResponses.LicensePlateNumberThumbnailResponse { PlateNumber = ocrAlarm.PlateNumber }
                                }
                            };
                            viewModel.SearchViewModel.ResearchOCR(ocrResponse, "");
                            break;
                        }
                    case Constants.SystemType.Container:
                        {
                            viewModel.SearchViewModel.IsShowVehicleSearch = true;
                            var containerAlarm = (ContainerAlarmViewModel)alarm;
                            var containerResponse = new ThumbnailResponses.ThumbnailResponse
                            {
                                ResultBody = new ThumbnailResponses.DetectInfoThumbnailResponse
                                {
                                    LicensePlateNumber = new ThumbnailResponses.LicensePlateNumberThumbnailResponse { PlateNumber = containerAlarm.PlateNumber }
                                }
                            };
                            viewModel.SearchViewModel.ResearchContainer(containerResponse);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Catches cast failures, a missing view model and exceptions from the search
                // methods; any tab, filter and date changes already made stay in place.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ControlTabName.SelectedIndex = 0;
            // Reset so that showing the event tab again sets the flag back to true.
            Utilities.IsFirstTimeOpenApp = false;
            // Takes the CallBack events again after an Unloaded released them; removing them first
            // keeps a single subscription while the constructor's are still in place.
            UserControl_Unloaded(sender, e);
            CallBack.OnHandleResearchThumbnailEvent += ResearchThumbnail;
            CallBack.OnHandleOpenFilterAreaEvent += OpenFilterArea;
            CallBack.OnHandleCollapsedFilterAreaEvent += CollapsedpeFilterArea;
            CallBack.OnHandleDataLoadingEvent += ShowDataLoading;
        }

        /// <summary>
        /// Releases the static CallBack events, which would otherwise keep a closed view and its view
        /// model alive and reacting to every raise.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CallBack.OnHandleResearchThumbnailEvent -= ResearchThumbnail;
            CallBack.OnHandleOpenFilterAreaEvent -= OpenFilterArea;
            CallBack.OnHandleCollapsedFilterAreaEvent -= CollapsedpeFilterArea;
            CallBack.OnHandleDataLoadingEvent -= ShowDataLoading;
        }

        private void ControlTabName_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseLeftButtonDown tunnels, so this runs before the tab control handles the
            // press and before any SelectionChanged it causes.
            CallBack.StartupCalendarCB();
        }
    }
}

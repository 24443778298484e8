/*
 * Builds the past-event filter panel for the event monitor. It reads a
 * PastEventFilterSectionViewModel from DataContext and, for each non-null sub-model, binds the
 * matching section control and stacks it in the next row of GridPastEventFilter. The constructor
 * wires the camera search and popup-width callbacks, then InitializeScreen shows a loading
 * indicator while that build runs on the UI thread through the Dispatcher. Border, server-list and
 * placement handlers read the view model from DataContext on every call, so they depend on the
 * build having run with a view model set. Scrolling asks the first open section popup to redraw
 * its filter border.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls
{
    /// <summary>
    /// Interaction logic for PastEventFilterSectionView.xaml
    /// </summary>
    public partial class PastEventFilterSectionView : UserControl
    {
        /// <summary>
        /// Its token is passed to the loading task in InitializeScreen; if it were cancelled before
        /// the task started, the body would not run but the continuation would still hide the
        /// loading indicator.
        /// </summary>
        private CancellationTokenSource _CancelTokenSource;

        /// <summary>
        /// Each section control is created once per view, whether or not its sub-model exists. Only
        /// controls whose sub-model is non-null are added to the grid, but the scroll handler still
        /// reads popups on all of them.
        /// </summary>
        private SectionFaceAlarmControl FacePastEventControl = new SectionFaceAlarmControl();
        private SectionPeopleAlarmControl PeoplePastEventControl = new SectionPeopleAlarmControl();
        private SectionVehicleAlarmControl VehiclePastEventControl = new SectionVehicleAlarmControl();
        private SectionSoundAlarmControl SectionSoundAlarmControl = new SectionSoundAlarmControl();
        private SectionAIVMDAlarmControl SectionAIVMDAlarmControl = new SectionAIVMDAlarmControl();
        private SectionLPRAlarmControl SectionLPRAlarmControl = new SectionLPRAlarmControl();
        private SectionOCRAlarmControl SectionOCRAlarmControl = new SectionOCRAlarmControl();
        private SectionContainerAlarmControl ContainerAlarmControl = new SectionContainerAlarmControl();
        private SectionAnomalyAlarmControl AnomalyPastEventControl = new SectionAnomalyAlarmControl();
        private SectionCustomAlarmControl CustomPastEventControl = new SectionCustomAlarmControl();
        private SectionOccupancyAlarmControl OccupancyPastEvebtControl = new SectionOccupancyAlarmControl();

        /// <summary>
        /// DataContext must already hold the view model when InitializeScreen runs; otherwise
        /// LoadlFilterControlModel returns early and no section is added.
        /// </summary>
        public PastEventFilterSectionView()
        {
            InitializeComponent();
            // The camera search control raises this event to ask for a screen rectangle;
            // GetRenderPositionScreen fills it with the placement of the view model's
            // ResultContentLayout.
            this.CameraSearchPastEventControl.OnHandleRenderPositionLayout += new CameraSearchView.OnHandleRenderPositionLayoutEventHandler(this.GetRenderPositionScreen);
            // CallBack exposes this as a static event, so this view stays subscribed for as long
            // as that event holds the handler.
            CallBack.OnHandleSetPopupMessageWitdhEvent += new CallBack.OnHandleSetPopupMessageWitdhEventHandler(SetPopupMessageWitdh);
            // Called before InitializeScreen, so it runs before the search time control gets its
            // DataContext and its loader in LoadlFilterControlModel.
            SearchTimePastEvent.AddHanlerEventChangeDatetime();
            InitializeScreen();
        }

        /// <summary>
        /// The try only covers creating the token and starting the task; anything thrown inside the
        /// task body is handled by LoadlFilterControlModel's own catch or ends in the task.
        /// </summary>
        private void InitializeScreen()
        {
            try
            {
                _CancelTokenSource = new CancellationTokenSource();
                Task.Factory.StartNew(() =>
                {
                    // The two Invoke calls are separate, so the visibility change is processed
                    // before the longer build starts.
                    this.Dispatcher.Invoke(() =>
                    {
                        this.SploadingModel.Visibility = Visibility.Visible;
                    });
                    this.Dispatcher.Invoke(() =>
                    {
                        LoadlFilterControlModel();
                    });

                }, _CancelTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current).ContinueWith(t =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.SploadingModel.Visibility = Visibility.Hidden;
                    });
                });

            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The message popup spans this filter panel plus the result area beside it, for example
        /// 300 + 900 = 1200. It casts DataContext and so needs the view model to be set when the
        /// CallBack event fires.
        /// </summary>
        public void SetPopupMessageWitdh()
        {
            PastEventFilterSectionViewModel pPastEventFilterSectionViewModel;
            pPastEventFilterSectionViewModel = (PastEventFilterSectionViewModel)this.DataContext;
            this.PopupMessage.Width = this.ActualWidth + pPastEventFilterSectionViewModel.ResultContentLayout.ActualWidth;
        }

        /// <summary>
        /// Sections are added in a fixed order and take consecutive rows, so the panel has no empty
        /// rows for sections that are absent.
        /// </summary>
        private void LoadlFilterControlModel()
        {
            try
            {
                PastEventFilterSectionViewModel vmPastEventFilter;
                vmPastEventFilter = (PastEventFilterSectionViewModel)this.DataContext;

                // With no view model nothing is bound, no handler is attached and
                // IsInitializeModels stays unchanged.
                if (vmPastEventFilter == null) return;

                if (vmPastEventFilter.SearchTimePastEventModel != null)
                {
                    SearchTimePastEvent.DataContext = vmPastEventFilter.SearchTimePastEventModel;
                    // The search time control shows the time range used for the EventMonitor
                    // workspace.
                    SearchTimePastEvent.SearchTimeDisplayByWorkspace(Constants.PluginWorkspaceType.EventMonitor); // Search time for EventMentor alarm
                    SearchTimePastEvent.AddEventLoader();
                }

                if (vmPastEventFilter.CameraSearchModel != null)
                {
                    this.CameraSearchPastEventControl.DataContext = vmPastEventFilter.CameraSearchModel;
                }

                // This is the row counter. Order is Face, People, Vehicle, AIVMD, Sound,
                // Occupancy, Custom, Anomaly, LPR, OCR, Container. If only People and Sound are
                // non-null, People takes row 0 and Sound row 1.
                int CurIndexTab = 0;

                if (vmPastEventFilter.FacePastEventModel != null)
                {
                    this.FacePastEventControl.DataContext = vmPastEventFilter.FacePastEventModel;

                    Grid.SetRow(this.FacePastEventControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.FacePastEventControl);
                    // A bottom margin of -1 pulls the next row up by one pixel, so the borders of
                    // neighbouring sections overlap instead of doubling.
                    this.FacePastEventControl.Margin = new Thickness(0, 0, 0, -1);
                    this.FacePastEventControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                    // Of all the sections, only the face section is given this handler, which lets
                    // it get the AI server list from the view model.
                    this.FacePastEventControl.OnHandleGetAIServersByType += new SectionFaceAlarmControl.OnHandleGetAIServersByTypeEventHandler(this.GetAIServersBySystemType);
                }

                if (vmPastEventFilter.PeoplePastEventModel != null)
                {
                    this.PeoplePastEventControl.DataContext = vmPastEventFilter.PeoplePastEventModel;

                    Grid.SetRow(this.PeoplePastEventControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.PeoplePastEventControl);
                    this.PeoplePastEventControl.Margin = new Thickness(0, 0, 0, -1);
                    this.PeoplePastEventControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.VehiclePastEventModel != null)
                {
                    this.VehiclePastEventControl.DataContext = vmPastEventFilter.VehiclePastEventModel;

                    Grid.SetRow(this.VehiclePastEventControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.VehiclePastEventControl);
                    this.VehiclePastEventControl.Margin = new Thickness(0, 0, 0, -1);
                    this.VehiclePastEventControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.AIVMDPastEventModel != null)
                {
                    this.SectionAIVMDAlarmControl.DataContext = vmPastEventFilter.AIVMDPastEventModel;

                    Grid.SetRow(this.SectionAIVMDAlarmControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.SectionAIVMDAlarmControl);
                    this.SectionAIVMDAlarmControl.Margin = new Thickness(0, 0, 0, -1);
                    this.SectionAIVMDAlarmControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.SoundPastEventModel != null)
                {
                    this.SectionSoundAlarmControl.DataContext = vmPastEventFilter.SoundPastEventModel;

                    Grid.SetRow(this.SectionSoundAlarmControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.SectionSoundAlarmControl);
                    this.SectionSoundAlarmControl.Margin = new Thickness(0, 0, 0, -1);
                    this.SectionSoundAlarmControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.OccupancyPastEventModel != null)
                {
                    this.OccupancyPastEvebtControl.DataContext = vmPastEventFilter.OccupancyPastEventModel;

                    Grid.SetRow(this.OccupancyPastEvebtControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.OccupancyPastEvebtControl);
                    this.OccupancyPastEvebtControl.Margin = new Thickness(0, 0, 0, -1);
                    this.OccupancyPastEvebtControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.CustomPastEventModel != null)
                {
                    this.CustomPastEventControl.DataContext = vmPastEventFilter.CustomPastEventModel;

                    Grid.SetRow(this.CustomPastEventControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.CustomPastEventControl);
                    this.CustomPastEventControl.Margin = new Thickness(0, 0, 0, -1);
                    this.CustomPastEventControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.AnomalyPastEventModel != null)
                {
                    this.AnomalyPastEventControl.DataContext = vmPastEventFilter.AnomalyPastEventModel;

                    Grid.SetRow(this.AnomalyPastEventControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.AnomalyPastEventControl);
                    this.AnomalyPastEventControl.Margin = new Thickness(0, 0, 0, -1);
                    this.AnomalyPastEventControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.LPRPastEventModel != null)
                {
                    this.SectionLPRAlarmControl.DataContext = vmPastEventFilter.LPRPastEventModel;

                    Grid.SetRow(this.SectionLPRAlarmControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.SectionLPRAlarmControl);
                    this.SectionLPRAlarmControl.Margin = new Thickness(0, 0, 0, -1);
                    this.SectionLPRAlarmControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.OCRPastEventModel != null)
                {
                    this.SectionOCRAlarmControl.DataContext = vmPastEventFilter.OCRPastEventModel;

                    Grid.SetRow(this.SectionOCRAlarmControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.SectionOCRAlarmControl);
                    this.SectionOCRAlarmControl.Margin = new Thickness(0, 0, 0, -1);
                    this.SectionOCRAlarmControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                if (vmPastEventFilter.ContainerPastEventModel != null)
                {
                    this.ContainerAlarmControl.DataContext = vmPastEventFilter.ContainerPastEventModel;

                    Grid.SetRow(this.ContainerAlarmControl, CurIndexTab);
                    CurIndexTab++;

                    this.GridPastEventFilter.Children.Add(this.ContainerAlarmControl);
                    this.ContainerAlarmControl.Margin = new Thickness(0, 0, 0, -1);
                    this.ContainerAlarmControl.OnHandleUpdateBorderBrushColor += FilterControl_UpdateBorderBrushColor;
                }

                // The camera search control now has two handlers on this event, this one and
                // GetRenderPositionScreen. Both write the same placement, so the rectangle is the
                // same whichever runs last.
                this.CameraSearchPastEventControl.OnHandleRenderPositionLayout += new CameraSearchView.OnHandleRenderPositionLayoutEventHandler(this.EventMonitorControl_RenderPositionLayout);
                this.CameraSearchPastEventControl.OnHandleUpdateBorderBrushColor += new CameraSearchView.OnHandleUpdateBorderBrushColorEventHandler(this.FilterControl_UpdateBorderBrushColor);

                // This assigns the same instance that was read from DataContext at the start of
                // the method.
                this.DataContext = vmPastEventFilter;
                // It is only reached when every step above succeeded, so the flag marks a complete
                // build.
                vmPastEventFilter.IsInitializeModels = true;
            }
            catch (Exception ex)
            {
                // Sections added before the failure stay in the grid, and IsInitializeModels is
                // not set.
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// It gives the absolute placement of the result area, the same value as
        /// GetRenderPositionScreen.
        /// </summary>
        private void EventMonitorControl_RenderPositionLayout(ref Rect rect)
        {
            PastEventFilterSectionViewModel pPastEventFilterSectionViewModel;
            pPastEventFilterSectionViewModel = (PastEventFilterSectionViewModel)this.DataContext;
            rect = Utilities.GetAbsolutePlacement(pPastEventFilterSectionViewModel.ResultContentLayout, true);
        }

        /// <summary>
        /// When a section's popup opens or closes, this restyles that section's border and the
        /// border of the related control the view model picks for the selected tab.
        /// </summary>
        private void FilterControl_UpdateBorderBrushColor(bool IsOpenPopup, Constants.FilterSearchItemType filterControl)
        {
            PastEventFilterSectionViewModel vmPastEventFilter;
            vmPastEventFilter = (PastEventFilterSectionViewModel)this.DataContext;

            if (vmPastEventFilter != null)
            {
                Constants.FilterSearchItemType pTarget = vmPastEventFilter.FindFilterControlTarget(filterControl, vmPastEventFilter.SelectedTab);
                // If the view model finds no related control for this section in the current tab,
                // neither border is changed.
                if (pTarget == Constants.FilterSearchItemType.None) { return; }

                if (IsOpenPopup == true)
                {
                    // With the popup open, the related control gets the Bottom style and the
                    // source section gets the Right style. On close, both go back to Bottom.
                    vmPastEventFilter.UpdateFilterControlBorderBrush(pTarget, Constants.FilterBorderThicknessStyle.Bottom, vmPastEventFilter.SelectedTab);
                    vmPastEventFilter.UpdateFilterControlBorderBrush(filterControl, Constants.FilterBorderThicknessStyle.Right, vmPastEventFilter.SelectedTab);
                }
                else
                {
                    vmPastEventFilter.UpdateFilterControlBorderBrush(pTarget, Constants.FilterBorderThicknessStyle.Bottom, vmPastEventFilter.SelectedTab);
                    vmPastEventFilter.UpdateFilterControlBorderBrush(filterControl, Constants.FilterBorderThicknessStyle.Bottom, vmPastEventFilter.SelectedTab);
                }
            }
        }

        /// <summary>
        /// Only the face section calls this. It passes the list by ref to the view model, which
        /// fills it for the given system type. If there is no view model, the caller's list is left
        /// as it was.
        /// </summary>
        private void GetAIServersBySystemType(ref List<string> servers, Constants.SystemType systemType)
        {
            PastEventFilterSectionViewModel vmPastEventFilter;
            vmPastEventFilter = (PastEventFilterSectionViewModel)this.DataContext;

            if (vmPastEventFilter == null) return;

            vmPastEventFilter.GetMultiAIServerBySystemType(ref servers, systemType);
        }

        /// <summary>
        /// Handler for the camera search control's layout request that was wired in the
        /// constructor. It needs a non-null DataContext, because ResultContentLayout is read
        /// without a null check.
        /// </summary>
        private void GetRenderPositionScreen(ref Rect rect)
        {
            PastEventFilterSectionViewModel pPastEventFilterSectionViewModel;
            pPastEventFilterSectionViewModel = (PastEventFilterSectionViewModel)this.DataContext;
            rect = Utilities.GetAbsolutePlacement(pPastEventFilterSectionViewModel.ResultContentLayout, true);
        }

        private void ExpandPanelButton_Click(object sender, RoutedEventArgs e)
        {
            // The callback collapses the filter area. This view does not change its own layout
            // here.
            CallBack.CollapsedFilterAreaCB();
        }

        private void ScrollFilter_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The exact type check means a subclass of the view model would not pass, and nothing
            // is refreshed.
            if ((this.DataContext != null) && (this.DataContext.GetType() == typeof(PastEventFilterSectionViewModel)))
            {
                // The popups are checked in this order and only the first open one is refreshed,
                // so the border stays aligned with its section as it scrolls.
                if (this.FacePastEventControl.FaceDetectionPopup.IsOpen == true)
                {
                    this.FacePastEventControl.RefreshFilterBorder();
                }
                else if (this.PeoplePastEventControl.PeopleDetectionPopup.IsOpen == true)
                {
                    this.PeoplePastEventControl.RefreshFilterBorder();
                }
                else if (this.VehiclePastEventControl.VehicleDetectionPopup.IsOpen == true)
                {
                    this.VehiclePastEventControl.RefreshFilterBorder();
                }
                else if (this.SectionAIVMDAlarmControl.AIVMDAlaramEventPopup.IsOpen == true)
                {
                    this.SectionAIVMDAlarmControl.RefreshFilterBorder();
                }
                else if (this.SectionSoundAlarmControl.SoundAlarmEventPopup.IsOpen == true)
                {
                    this.SectionSoundAlarmControl.RefreshFilterBorder();
                }
                else if (this.SectionLPRAlarmControl.LPRDetectionPopup.IsOpen == true)
                {
                    this.SectionLPRAlarmControl.RefreshFilterBorder();
                }
                else if (this.SectionOCRAlarmControl.OCRDetectionPopup.IsOpen == true)
                {
                    this.SectionOCRAlarmControl.RefreshFilterBorder();
                }
                else if (this.ContainerAlarmControl.ContainerDetectionPopup.IsOpen == true)
                {
                    this.ContainerAlarmControl.RefreshFilterBorder();
                }
                else if (this.CustomPastEventControl.CustomDetectionPopup.IsOpen == true)
                {
                    // If no checked popup is open, scrolling changes nothing.
                    this.CustomPastEventControl.RefreshFilterBorder();
                }
            }
        }
    }
}

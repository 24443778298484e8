using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>Date range of a search (DateTimeViewModel): quick ranges, from/to, time slot.</summary>
    public partial class SearchTimeControlNew : UserControl
    {
        private Constants.PluginWorkspaceType _Workspace = Constants.PluginWorkspaceType.RecordingSearch;

        public SearchTimeControlNew()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => UpdateTimeSlot();
        }

        /// <summary>Shows the dates of the view model again (after the plug-in is reopened).</summary>
        public void InitializeSelectedDates()
        {
            if (DataContext is DateTimeViewModel model)
            {
                DateFromPicker.Value = model.DateFrom;
                DateToPicker.Value = model.DateTo;
            }
        }

        /// <summary>Shows the dates again whenever the plug-in asks the calendars to start up.</summary>
        public void AddHanlerEventChangeDatetime()
        {
            CallBack.OnHandleStartUpCalendarEvent -= InitializeSelectedDates;
            CallBack.OnHandleStartUpCalendarEvent += InitializeSelectedDates;
        }

        /// <summary>The time slot belongs to the recording search only.</summary>
        public void SearchTimeDisplayByWorkspace(Constants.PluginWorkspaceType workspaceType)
        {
            _Workspace = workspaceType;
            UpdateTimeSlot();
        }

        /// <summary>Shows the view model's dates each time the control is loaded.</summary>
        public void AddEventLoader()
        {
            Loaded -= SearchTimeControlNew_Loaded;
            Loaded += SearchTimeControlNew_Loaded;
        }

        private void SearchTimeControlNew_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeSelectedDates();
        }

        private void UpdateTimeSlot()
        {
            ChkTimeSlot.Visibility = DataContext is DateTimeViewModel model && model.IsTimeSlotAvailable
                                     && _Workspace != Constants.PluginWorkspaceType.EventMonitor
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}

using DraroDex.Plugins.OSS.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>Date range of a search (DateTimeViewModel): quick ranges, from/to, time slot.</summary>
    public partial class SearchTimeControlNew : UserControl
    {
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

        private void UpdateTimeSlot()
        {
            ChkTimeSlot.Visibility = DataContext is DateTimeViewModel model && model.IsTimeSlotAvailable
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}

using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
using DraroDex.Plugins.OSS.ViewModels;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// View model for filter status.
    /// </summary>
    public class FilterStatusViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Order is new, viewed, dismissed; code that reads by position depends on it.
        /// </summary>
        private ObservableCollection<StatusDetail> _StatusList;
        #endregion

        #region Delegate, Event Handler

        /// <summary>
        /// Event handler for filter alarms by status.
        /// </summary>
        public event OnFilterAlarmByStatusEventHandler OnFilterAlarmByStatus;

        /// <summary>
        /// Delegate for OnFilterAlarmByStatus.
        /// </summary>
        public delegate void OnFilterAlarmByStatusEventHandler();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the status list.
        /// </summary>
        /// <value>
        /// The status list.
        /// </value>
        public ObservableCollection<StatusDetail> StatusList
        {
            // A StatusList replaced with a new collection raises a change notice, but toggling
            // IsSelected on an item raises none here.
            get => _StatusList;
            set
            {
                _StatusList = value;
                OnPropertyChanged(nameof(StatusList));
            }
        }
        #endregion

        #region Constructors
        public FilterStatusViewModel()
        {
            InitStatusList();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Inits the status list.
        /// </summary>
        public void InitStatusList()
        {
            // All statuses start selected, so the default filter hides nothing. Calling this again
            // resets any user choice.
            StatusList = new ObservableCollection<StatusDetail>
            {
                new StatusDetail{ Name = Properties.Resources.AlarmStatusNew, IsSelected = true },
                new StatusDetail{ Name = Properties.Resources.Viewed, IsSelected = true },
                new StatusDetail{ Name = Properties.Resources.Dismissed, IsSelected = true }
            };

        }
        #endregion

        #region Invoke In Vm

        /// <summary>
        /// Filter Alarms By Status.
        /// </summary>
        public void FilterAlarmByStatus()
        {
            // Does nothing when no handler is attached; handlers read StatusList themselves,
            // because no data is passed.
            OnFilterAlarmByStatus?.Invoke();
        }

        #endregion
    }
}

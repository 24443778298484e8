/*
 * Provides a selectable status entry that raises change notifications, a VCA event record, and a
 * process-wide broadcaster that passes alarm events to subscribers through EventNotification.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Models
{
    /// <summary>
    /// Each setter raises PropertyChanged even when the value is unchanged, and a new instance
    /// starts out selected.
    /// </summary>
    public class StatusDetail : ViewModelBase
    {
        private bool _IsSelected;
        private string _Name;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public StatusDetail()
        {
            IsSelected = true;
        }
    }

    public class VCAEvent
    {
        public DateTime EventTime { get; set; }
        public long ServerID { get; set; }
        public String CameraID { get; set; }
        public String CameraName { get; set; }
        public int AlarmItemType { get; set; }
        public String Metadata { get; set; }

        public VCAEvent()
        {

        }
    }

    public class EventInfoArgs : EventArgs
    {
        public object EventInfo { get; set; }
        public EventInfoArgs(Object @event)
        {
            EventInfo = @event;
        }
    }
    public class EventMonitorAgent
    {
        public event EventHandler<EventInfoArgs> EventNotification;
        /// <summary>
        /// The private constructor and the eagerly built static instance mean that GetInstance
        /// returns one shared agent.
        /// </summary>
        private EventMonitorAgent()
        {
        }
        private static readonly EventMonitorAgent _Instance = new EventMonitorAgent();
        public static EventMonitorAgent GetInstance()
        {
            return _Instance;
        }
        /// <summary>
        /// Raises EventNotification synchronously on the caller's thread and does nothing when no
        /// handler is attached. The event is passed as object, so handlers must cast EventInfo back
        /// to AlarmEvent.
        /// </summary>
        public void NotifyEvent(AlarmEvent @event)
        {
            EventNotification?.Invoke(this, new EventInfoArgs(@event));
        }
    }
}

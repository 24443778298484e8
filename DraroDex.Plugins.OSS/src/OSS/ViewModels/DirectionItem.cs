/*
 * Represents one checkable direction option. Setting IsCheckedDirection stores the value. Unless
 * IsFlagNotRaiseChange is set, it then raises OnHandleDirectionItemChecked with DirectionValue and
 * the new state, followed by OnHandleWatchlistItemSelectionChanged. It always raises
 * PropertyChanged last so bindings refresh. Listeners identify the item only by DirectionValue,
 * since the checked event carries no sender.
 */
using System;
using System.ComponentModel;


namespace DraroDex.Plugins.OSS.ViewModels
{
    public class DirectionItem : INotifyPropertyChanged, IDisposable
    {
        public event OnHandleDirectionItemCheckedEventHandler OnHandleDirectionItemChecked;
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event OnHandleWatchlistItemSelectionChangedEventHandler OnHandleWatchlistItemSelectionChanged;

        /// <summary>
        /// When true, changing IsCheckedDirection refreshes bindings but skips both custom events,
        /// so a caller can set the state without triggering selection handling.
        /// </summary>
        public bool IsFlagNotRaiseChange { get; set; }

        private bool _IsCheckedDirection;
        private string _DirectionText;

        public delegate void OnHandleDirectionItemCheckedEventHandler(string directionValue, bool state);
        public delegate void OnHandleWatchlistItemSelectionChangedEventHandler();

        public bool IsCheckedDirection
        {
            get
            {
                return _IsCheckedDirection;
            }
            set
            {
                // The setter does not compare with the old value, so assigning false to an already
                // unchecked item still raises both events.
                _IsCheckedDirection = value;
                if (!IsFlagNotRaiseChange)
                {
                    OnHandleDirectionItemChecked?.Invoke(DirectionValue, _IsCheckedDirection);
                    OnHandleWatchlistItemSelectionChanged?.Invoke();
                }
                OnPropertyChanged("IsCheckedDirection");
            }
        }

        public string DirectionText
        {
            get
            {
                return _DirectionText;
            }
            set
            {
                _DirectionText = value;
                OnPropertyChanged("DirectionText");
            }
        }

        public string DirectionValue
        {
            get;
            set;
        }
        public int DirectionSort { get; set; }
        private bool _DisposedValue;

        /// <summary>
        /// Clears text and value once; DirectionText goes through its setter, so bindings see the
        /// null. Repeated calls do nothing because _DisposedValue stays true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    DirectionText = null;
                    DirectionValue = null;
                }
            }
            _DisposedValue = true;
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}

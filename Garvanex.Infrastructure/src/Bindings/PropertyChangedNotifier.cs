using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Base for objects that raise PropertyChanged when a backing field receives a new value.
    /// </summary>
    public class PropertyChangedNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name (the caller's name when omitted).
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for one property; without a name the notice says that all
        /// properties may have changed.
        /// </summary>
        public void RaisePropertyChanged(string propertyName = "")
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the field; returns
        /// whether it changed.
        /// </summary>
        public bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!SetField(ref field, value))
                return false;

            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Stores the value and, when it differs, raises the given handler with the given sender;
        /// for classes that declare their own PropertyChanged event.
        /// </summary>
        public static bool SetProperty<T>(ref T field, T value, object sender, PropertyChangedEventHandler handler,
            [CallerMemberName] string propertyName = null)
        {
            if (!SetField(ref field, value))
                return false;

            handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        /// <summary>
        /// Stores the value without raising anything; returns whether it differed from the field.
        /// </summary>
        public static bool SetField<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            return true;
        }
    }
}

/*
 * Holds one value of T and routes every set of Value through SetProperty with the name "Value".
 * The object-typed Value of the non-generic interface forwards to the typed one.
 */
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Infrastructure.Bindings.Generic
{
    public class ObservableProperty<T> : PropertyChangedNotifier, IObservableProperty<T>
    {
        [UsedImplicitly]
        public ObservableProperty()
        {
        }

        [UsedImplicitly]
        public ObservableProperty(T value)
        {
            // Assigns the field directly, so construction never goes through SetProperty.
            _value = value;
        }

        [UsedImplicitly]
        public T Value
        {
            get { return _value; }
            set { this.SetProperty(ref _value, value, "Value"); }
        }

        #region IObservableProperty Members

        object IObservableProperty.Value
        {
            get { return Value; }
            // A value of another type fails the cast and throws before SetProperty is reached.
            set { Value = (T) value; }
        }

        #endregion
        #region Fields

        private T _value;

        #endregion
    }
}

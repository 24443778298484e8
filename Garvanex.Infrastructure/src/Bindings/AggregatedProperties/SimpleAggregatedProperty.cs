using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// One property of several items edited as one value: reading shows the shared value, or none
    /// when the items disagree; saving writes the edited value into an item.
    /// </summary>
    public class SimpleAggregatedProperty<T> : PropertyChangedNotifier, IAggregatedProperty
    {
        private readonly IItemPropertyWrapper _wrapper;
        private readonly IEqualityComparer<T> _comparer;
        private T _value;
        private T _readValue;
        private bool _isValue = true;
        private bool _readIsValue = true;
        private bool _isChanged;

        /// <param name="wrapper">Reads and writes the property of one item.</param>
        /// <param name="comparer">Compares the items' values; the default comparer when null.</param>
        public SimpleAggregatedProperty(IItemPropertyWrapper wrapper, IEqualityComparer<T> comparer)
        {
            _wrapper = wrapper;
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public string DisplayName { get; set; }

        public bool IsChanged => _isChanged;

        public bool IsValue => _isValue;

        /// <summary>
        /// The shared value; setting it gives the property one value for all items.
        /// </summary>
        public T Value
        {
            get => _value;
            set
            {
                if (_isValue && AreEqual(_value, value))
                    return;

                _value = value;
                _isValue = true;
                _isChanged = !_readIsValue || !AreEqual(_readValue, value);
                OnValueChanged();
            }
        }

        public void Read(IEnumerable items)
        {
            var values = items.Cast<object>().Select(x => ToValue(_wrapper.GetValue(x))).ToList();
            _readIsValue = values.Skip(1).All(x => AreEqual(values[0], x));
            _readValue = _readIsValue && values.Count > 0 ? values[0] : default(T);

            _value = _readValue;
            _isValue = _readIsValue;
            _isChanged = false;
            OnValueChanged();
        }

        public void Save(object item)
        {
            _wrapper.SetValue(item, ToStored(_value));
        }

        /// <summary>
        /// The value written into the items for the edited value.
        /// </summary>
        protected virtual object ToStored(T value) => value;

        protected virtual bool AreEqual(T x, T y) => _comparer.Equals(x, y);

        protected virtual void OnValueChanged()
        {
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(IsValue));
            OnPropertyChanged(nameof(IsChanged));
        }

        private static T ToValue(object value) => value == null ? default(T) : (T)value;
    }
}

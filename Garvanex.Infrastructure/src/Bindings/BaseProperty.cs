using System.Collections.Generic;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// One editable value with its own caption, visibility, read-only state, validation rules
    /// and change state; view models hold these as sub-models.
    /// </summary>
    public class BaseProperty : ChangeableViewModel
    {
        private object _value;
        private string _caption;
        private string _description;
        private bool _isVisible = true;
        private bool _isApplicable = true;
        private bool _isReadnly;

        public BaseProperty(string caption = null)
        {
            _caption = caption;
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public object Value
        {
            get => _value;
            set => SetField2(ref _value, CoerceValue(value));
        }

        public bool HasValue => _value != null;

        public string Caption
        {
            get => _caption;
            set => SetField2(ref _caption, value);
        }

        public string Description
        {
            get => _description;
            set => SetField2(ref _description, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetField2(ref _isVisible, value);
        }

        /// <summary>
        /// The value means something in the current state of the owner; otherwise it is neither
        /// edited nor saved.
        /// </summary>
        public bool IsApplicable
        {
            get => _isApplicable;
            set => SetField2(ref _isApplicable, value);
        }

        public bool IsReadnly => _isReadnly;

        public bool IsEditable => _isApplicable && !_isReadnly;

        public void SetReadOnly(bool isReadOnly)
        {
            SetField2(ref _isReadnly, isReadOnly, nameof(IsReadnly));
        }

        /// <summary>
        /// The value, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        public object GetValue(object defaultValue = null)
        {
            return _value ?? defaultValue;
        }

        /// <summary>
        /// Sets the value and takes it as the unchanged state.
        /// </summary>
        public void Reset(object value)
        {
            Value = value;
            ResetChanges();
        }

        /// <summary>
        /// The value as it is stored; a typed property converts what an editor hands it.
        /// </summary>
        protected virtual object CoerceValue(object value)
        {
            return value;
        }
    }

    /// <summary>
    /// A <see cref="BaseProperty"/> whose value is of type <typeparamref name="T"/>.
    /// </summary>
    public class BaseProperty<T> : BaseProperty
    {
        public BaseProperty(string caption = null)
            : base(caption)
        {
            Value = default(T);
            ResetChanges();
        }

        /// <summary>
        /// A value of another type (such as the text typed into an editor that held no value) is
        /// converted to <typeparamref name="T"/>; null, and a value that cannot be converted, is no value.
        /// </summary>
        protected override object CoerceValue(object value)
        {
            return value == null || value is T || ValueConverter.TryConvert(value, typeof(T), out value) ? value : null;
        }

        public T ValueT
        {
            get => Value is T value ? value : default(T);
            set => Value = value;
        }

        /// <summary>
        /// The value, or <paramref name="defaultValue"/> when there is none.
        /// </summary>
        public new T GetValue(T defaultValue = default(T))
        {
            return Value is T value ? value : defaultValue;
        }
    }
}

using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A named <see cref="BaseProperty"/> of a generic property list, whose options (range,
    /// choices) arrive after it is made: until they do it is not initialized and stays hidden.
    /// </summary>
    public class Property : BaseProperty
    {
        private bool _isInitialized;

        public Property(string name, string caption = null)
            : base(caption)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The options of the property are loaded.
        /// </summary>
        public bool IsInitialized
        {
            get => _isInitialized;
            set => SetField2(ref _isInitialized, value);
        }

        /// <summary>
        /// The value can be edited: set false to make the property read-only.
        /// </summary>
        public new bool IsEditable
        {
            get => base.IsEditable;
            set => SetReadOnly(!value);
        }

        /// <summary>
        /// Clears the value and takes the empty value as the unchanged state.
        /// </summary>
        public virtual void Reset()
        {
            Reset(null);
        }

        /// <summary>
        /// Drops the loaded options: the property is then uninitialized, hidden and read-only.
        /// </summary>
        public virtual void ResetOptions()
        {
            IsInitialized = false;
            IsApplicable = false;
            IsEditable = false;
            IsVisible = false;
            Update();
        }
    }

    /// <summary>
    /// A property whose value lies between <see cref="Min"/> and <see cref="Max"/>, the bounds
    /// its editor offers.
    /// </summary>
    public class RangeProperty<T> : Property
    {
        private T _min;
        private T _max;

        public RangeProperty(string name, string caption = null)
            : base(name, caption)
        {
        }

        public T Min
        {
            get => _min;
            set => SetField2(ref _min, value);
        }

        public T Max
        {
            get => _max;
            set => SetField2(ref _max, value);
        }

        public override void Reset()
        {
            Reset(default(T));
        }

        public override void ResetOptions()
        {
            Min = default(T);
            Max = default(T);
            base.ResetOptions();
        }
    }

    /// <summary>
    /// A property whose value is picked from <see cref="LookupSource"/>.
    /// </summary>
    public class LookupProperty<T> : Property
    {
        public LookupProperty(string name, string caption = null)
            : base(name, caption)
        {
        }

        /// <summary>
        /// The values offered.
        /// </summary>
        public BindingList<T> LookupSource { get; } = new BindingList<T>();

        public override void Reset()
        {
            Reset(default(T));
        }

        public override void ResetOptions()
        {
            LookupSource.Clear();
            base.ResetOptions();
        }
    }
}

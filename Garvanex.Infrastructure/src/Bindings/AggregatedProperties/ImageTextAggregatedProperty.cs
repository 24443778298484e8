using System;
using System.Collections.Generic;
using System.Drawing;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// An aggregated key (an id) shown as a text and an image, each worked out from the shared key;
    /// both are null while the items disagree.
    /// </summary>
    public class ImageTextAggregatedProperty<T> : SimpleAggregatedProperty<T>
    {
        private readonly Func<T, string> _getText;
        private readonly Func<T, Image> _getImage;

        public ImageTextAggregatedProperty(IItemPropertyWrapper wrapper, Func<T, string> getText, Func<T, Image> getImage,
            DraftRecordNewValue newValue)
            : base(wrapper, (IEqualityComparer<T>)null)
        {
            _getText = getText;
            _getImage = getImage;
            NewValue = newValue;
        }

        /// <summary>
        /// How a key that was never stored is shown.
        /// </summary>
        public DraftRecordNewValue NewValue { get; }

        public string Text => IsValue ? _getText?.Invoke(Value) : null;

        public Image Image => IsValue ? _getImage?.Invoke(Value) : null;

        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(Image));
        }
    }
}

using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// An aggregated property edited as free input (text typed into an editor) and stored in the
    /// items' own type: the converter turns the input into the stored value, for comparing and
    /// saving.
    /// </summary>
    public class ConvertedAggregatedProperty : SimpleAggregatedProperty<object>
    {
        private readonly Func<object, object> _converter;

        public ConvertedAggregatedProperty(IItemPropertyWrapper wrapper, Func<object, object> converter)
            : base(wrapper, (IEqualityComparer<object>)null)
        {
            _converter = converter;
        }

        protected override object ToStored(object value) => _converter(value);

        protected override bool AreEqual(object x, object y) => Equals(_converter(x), _converter(y));
    }
}

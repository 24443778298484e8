using System.Collections;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// One property edited for several items at once.
    /// </summary>
    public interface IAggregatedProperty : IProperty
    {
        /// <summary>
        /// Reads the value from the items.
        /// </summary>
        void Read(IEnumerable items);

        /// <summary>
        /// Writes the value into one item.
        /// </summary>
        void Save(object item);
    }
}

using System.Collections;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// One property edited for several items at once.
    /// </summary>
    public interface IAggregatedProperty : INotifyPropertyChanged
    {
        string DisplayName { get; }

        /// <summary>
        /// The user changed the value since it was read.
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// All items read share one value.
        /// </summary>
        bool IsValue { get; }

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

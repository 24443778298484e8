using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// The state an editor shows for one edited property: changed since read, and whether it holds
    /// one value.
    /// </summary>
    public interface IProperty : INotifyPropertyChanged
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
    }
}

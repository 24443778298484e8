/*
 * Untyped observable value contract, which the generic IObservableProperty<T> builds on.
 */
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
#region Preambula

    public interface IObservableProperty : INotifyPropertyChanged
    {
#endregion
#region Instance Properties

        object Value { get; set; }

#endregion
    }
}

/*
 * Typed form of the observable property contract, whose Value hides the object-typed Value with a
 * T.
 */
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings.Generic
{
#region Preambula

    public interface IObservableProperty<T> : Garvanex.Infrastructure.Bindings.IObservableProperty, INotifyPropertyChanged
    {
#endregion
#region Instance Properties

        new T Value { get; set; }

#endregion
    }
}

/*
 * Contract for a view model that carries a command together with its enabled and selected state.
 * Callers can ask whether the command can run for a parameter and then run it with that parameter.
 * Selection changes are published through an event, and Reset is part of the contract.
 */
using System;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
#region Preambula

    public interface IActionViewModel : IViewModel, INotifyPropertyChanged
    {
#endregion
#region Instance Properties

        bool IsEnabled { get; set; }

        bool IsSelected { get; set; }

        Garvanex.Infrastructure.Bindings.Commands.ICommand Command { get; set; }

#endregion
#region Events

        event EventHandler SelectedChanged;

#endregion
#region Methods

        bool GetIsExecutable(object commandParameter);

        void Execute(object commandParameter);

        void Reset();

#endregion
    }
}

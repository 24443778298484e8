using System;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// Marks a view model property as a command for the bindings; IsStateDependent says that its
    /// CanExecute follows the view model's state, so it is asked again on every update (as
    /// ViewModel.NotifyCommands does for public command properties).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(bool isStateDependent)
        {
            IsStateDependent = isStateDependent;
        }

        public bool IsStateDependent { get; }
    }
}

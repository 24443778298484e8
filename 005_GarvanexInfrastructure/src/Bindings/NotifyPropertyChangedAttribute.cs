using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Puts a property into a notification group. Properties without the attribute, or with
    /// <c>true</c>, are raised by every bulk notification (<see cref="PropertyChangedNotifierEx.NotifyProperties"/>
    /// with <c>true</c>, which <see cref="ViewModel.Update"/> calls). Properties marked <c>false</c> are
    /// left out of it: they raise their own notice when set, or are raised on demand with
    /// <c>NotifyProperties(false)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class NotifyPropertyChangedAttribute : Attribute
    {
        public NotifyPropertyChangedAttribute(bool notify = true)
        {
            Notify = notify;
        }

        public bool Notify { get; }
    }
}

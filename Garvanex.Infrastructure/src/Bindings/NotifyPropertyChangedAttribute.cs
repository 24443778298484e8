using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Puts a property into a notification group. Properties without the attribute, or with
    /// <c>true</c>, are raised by every refresh (<see cref="ViewModel.Update"/>). Properties marked
    /// <c>false</c> are left out of it: they raise their own notice when set, or are raised with
    /// <c>NotifyProperties(false)</c>, or with the full notification <c>NotifyProperties(true)</c>
    /// that raises both groups.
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

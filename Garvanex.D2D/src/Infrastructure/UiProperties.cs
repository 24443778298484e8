using System;
using System.ComponentModel;
using Garvanex.D2D;

namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// Base of the property-grid views of scene items: holds the owner and tells listeners when a
    /// value was edited. It lives beside Garvanex.D2D because it implements its IUiProperties.
    /// </summary>
    public abstract class UiProperties<T> : IUiProperties
        where T : class
    {
        protected UiProperties(T owner)
        {
            Owner = owner;
        }

        [Browsable(false)]
        public T Owner { get; private set; }

        IUiPropertiesProvider IUiProperties.Owner => Owner as IUiPropertiesProvider;

        public event EventHandler Updated;

        /// <summary>
        /// The values are written to the owner as they are edited, so this only tells listeners
        /// the owner is current.
        /// </summary>
        public virtual void UpdateOwner()
        {
            OnUpdated();
        }

        /// <summary>
        /// A view without an owner has nothing to fix and is not valid.
        /// </summary>
        public virtual bool Fix()
        {
            return Owner != null;
        }

        protected void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}

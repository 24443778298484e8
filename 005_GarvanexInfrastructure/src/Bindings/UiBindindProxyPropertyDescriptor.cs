using System;
using System.ComponentModel;
using System.Threading;

namespace Garvanex.Infrastructure.Bindings
{
#region Preambula

    internal class UiBindindProxyPropertyDescriptor : BindingProxyPropertyDescriptor
    {
        #region Constructors and Destructors

        public UiBindindProxyPropertyDescriptor(string name, PropertyDescriptor source, SynchronizationContext synchronizationContext)
            : base(name, source)
        {
            _synchronizationContext = synchronizationContext;
        }

        #endregion
#endregion
#region Static and Constant Fields

        private readonly SynchronizationContext _synchronizationContext;

#endregion
#region Fields

        private EventHandler _valueChangedEventHandler;

#endregion
#region Methods

        public override void AddValueChanged(object component, EventHandler handler)
        {
            // Only one handler is kept per descriptor; a second subscription replaces the wrapper,
            // so the first can no longer be removed.
            _valueChangedEventHandler = (sender, e) => _synchronizationContext.Send(
                o => handler.Invoke(sender, e),
                null);

            Source.AddValueChanged(GetRealInstance(component), _valueChangedEventHandler);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            // Removes the stored wrapper whatever handler is passed, since the caller's handler
            // was never added to the source directly.
            Source.RemoveValueChanged(GetRealInstance(component), _valueChangedEventHandler);

            _valueChangedEventHandler = null;
        }

        #endregion
    }
}

/*
 * Forwards value-changed subscriptions to the wrapped source descriptor, wrapping each handler so
 * that it runs through a synchronization context. Each subscription is recorded as a triple of the
 * resolved instance, the caller's handler and its wrapper. Removal finds the wrapper by that
 * instance and handler and detaches it from the source.
 */
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Every notification is passed to this context with Send, which waits until the handler
        /// has finished.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;

#endregion
#region Fields

        /// <summary>
        /// Holds one entry per AddValueChanged call, so adding the same handler twice stores two
        /// entries.
        /// </summary>
        private readonly List<Tuple<object, EventHandler, EventHandler>> _valueChangedEventHandlers =
            new List<Tuple<object, EventHandler, EventHandler>>();

#endregion
#region Methods

        public override void AddValueChanged(object component, EventHandler handler)
        {
            // Each subscription gets its own wrapper, remembered together with the component and handler
            // so that it can be removed later.
            EventHandler valueChangedEventHandler = (sender, e) => _synchronizationContext.Send(
                o => handler.Invoke(sender, e),
                null);

            var instance = GetRealInstance(component);
            _valueChangedEventHandlers.Add(Tuple.Create(instance, handler, valueChangedEventHandler));
            Source.AddValueChanged(instance, valueChangedEventHandler);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            // Removes the stored wrapper that belongs to the passed handler, since the caller's handler
            // was never added to the source directly.
            var instance = GetRealInstance(component);
            // Scanning backwards and stopping at the first match removes only the most recent
            // duplicate on each call.
            for (int i = _valueChangedEventHandlers.Count - 1; i >= 0; i--)
            {
                var entry = _valueChangedEventHandlers[i];
                // The instance is compared by reference; handlers use delegate equality (same
                // target and method).
                if (entry.Item1 == instance && entry.Item2 == handler)
                {
                    Source.RemoveValueChanged(instance, entry.Item3);
                    _valueChangedEventHandlers.RemoveAt(i);
                    break;
                }
            }
        }

        #endregion
    }
}

/*
 * Typed front for UiBindingProxy that hands the synchronization context to the base constructor
 * and then calls AddFromType on the source.
 */
using System.Threading;

namespace Garvanex.Infrastructure.Bindings.Generic
{
    public class UiBindingProxy<T> : UiBindingProxy
    {
        public UiBindingProxy(T source) : this(source, SynchronizationContext.Current) { }

        public UiBindingProxy(T source, SynchronizationContext synchronizationContext) : base(synchronizationContext)
        {
            AddFromType(source);
        }
    }
}

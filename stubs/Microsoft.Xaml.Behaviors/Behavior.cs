// Stand-in for Microsoft.Xaml.Behaviors.Wpf: Behavior<T> (AssociatedObject, OnAttached,
// OnDetaching, with Attach/Detach to bind it to an element).
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>A piece of behaviour that attaches to one object.</summary>
    public abstract class Behavior : DependencyObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        protected abstract Type AssociatedType { get; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }
            if (dependencyObject != null && !AssociatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"The behavior needs a {AssociatedType.Name}.");
            }
            AssociatedObject = dependencyObject;
            if (dependencyObject != null)
            {
                OnAttached();
            }
        }

        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>A behavior for objects of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// Public in this stub, whereas Microsoft.Xaml.Behaviors declares this property protected.
        /// </summary>
        public new T AssociatedObject => (T)base.AssociatedObject;

        protected override Type AssociatedType => typeof(T);
    }
}

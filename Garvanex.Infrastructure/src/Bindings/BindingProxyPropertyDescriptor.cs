using System;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Property of a binding proxy: reads and writes the same property of the object the proxy
    /// stands for (<see cref="GetRealInstance"/>).
    /// </summary>
    public class BindingProxyPropertyDescriptor : PropertyDescriptor
    {
        public BindingProxyPropertyDescriptor(string name, PropertyDescriptor source)
            : base(name, null)
        {
            Source = source ?? throw new ArgumentNullException(nameof(source));
        }

        /// <summary>
        /// The descriptor of the real property.
        /// </summary>
        public PropertyDescriptor Source { get; }

        public override Type ComponentType => typeof(UiBindingProxy);

        public override bool IsReadOnly => Source.IsReadOnly;

        public override Type PropertyType => Source.PropertyType;

        public override bool SupportsChangeEvents => Source.SupportsChangeEvents;

        /// <summary>
        /// The object behind a proxy, or the component itself when it is no proxy.
        /// </summary>
        public object GetRealInstance(object component)
        {
            return component is UiBindingProxy proxy ? proxy.GetSource(Name) : component;
        }

        public override bool CanResetValue(object component)
        {
            return Source.CanResetValue(GetRealInstance(component));
        }

        public override object GetValue(object component)
        {
            return Source.GetValue(GetRealInstance(component));
        }

        public override void ResetValue(object component)
        {
            Source.ResetValue(GetRealInstance(component));
        }

        public override void SetValue(object component, object value)
        {
            Source.SetValue(GetRealInstance(component), value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return Source.ShouldSerializeValue(GetRealInstance(component));
        }
    }
}

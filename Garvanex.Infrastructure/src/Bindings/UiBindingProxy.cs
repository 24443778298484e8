/*
 * Exposes the properties of several source objects as the properties of one object, through
 * ICustomTypeDescriptor, for code that discovers properties through TypeDescriptor. AddFromType
 * copies each source property into a UiBindindProxyPropertyDescriptor built with the context and
 * records which source it came from in _sources. Every other member answers with the collected
 * descriptors or with empty or default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Stands in for objects whose properties change on worker threads: it shows their
    /// properties as its own, and their change notices reach the listeners through the given
    /// synchronization context (the interface thread).
    /// </summary>
    public class UiBindingProxy : ICustomTypeDescriptor
    {
        private readonly SynchronizationContext _synchronizationContext;
        private readonly List<PropertyDescriptor> _properties = new List<PropertyDescriptor>();
        /// <summary>
        /// Maps a property name to the object it was last added from; GetSource reads it.
        /// </summary>
        private readonly Dictionary<string, object> _sources = new Dictionary<string, object>();

        public UiBindingProxy(SynchronizationContext synchronizationContext)
        {
            // A null context is refused here, since every descriptor is built with it.
            _synchronizationContext = synchronizationContext ?? throw new ArgumentNullException(nameof(synchronizationContext));
        }

        /// <summary>
        /// Adds every property of the object; a property of the same name added before is replaced.
        /// </summary>
        public void AddFromType(object source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
            {
                // Removing before adding keeps one descriptor per name, and the replacement moves
                // to the end of the list.
                _properties.RemoveAll(x => x.Name == property.Name);
                _properties.Add(new UiBindindProxyPropertyDescriptor(property.Name, property, _synchronizationContext));
                _sources[property.Name] = source;
            }
        }

        internal object GetSource(string propertyName)
        {
            // Unknown names give null rather than throwing.
            return _sources.TryGetValue(propertyName, out var source) ? source : null;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(_properties.ToArray());
        }

        /// <summary>
        /// The attribute filter is ignored; every property is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The proxy itself is reported as owner of every descriptor, whichever source it came
            // from.
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return AttributeCollection.Empty;
        }

        public string GetClassName()
        {
            return GetType().Name;
        }

        public string GetComponentName()
        {
            return null;
        }

        public TypeConverter GetConverter()
        {
            return new TypeConverter();
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // The first property in list order, or null when nothing was added.
            return _properties.FirstOrDefault();
        }

        public object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents()
        {
            return EventDescriptorCollection.Empty;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return EventDescriptorCollection.Empty;
        }
    }
}

/*
 * Describes editable properties as plain data and provides a view model that holds a list of
 * Property objects. Properties added through AddProperty become registered sub-models and feed the
 * view model's changed state. Any change to the list rebuilds a name-keyed map of the properties.
 * The LoadPropertyOptions overloads switch a property fully on when a range or value list is
 * supplied and fully off when it is null, then call Update. ResetOptions and ResetValues pass each
 * call on to every property in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Data;
using CentralServer;

namespace Garvanex.Shell.Views.Common.GenericEditor
{
    /// <summary>
    /// Min, Max and Default are typed as object, so nothing in this class ties their runtime type
    /// to PropertyType.
    /// </summary>
    public class PropertyDescriptor
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public PropertyType PropertyType { get; set; }

        public object Min { get; set; }
        public object Max { get; set; }
        public object Default { get; set; }
        public object[] LookupValues { get; set; }

        public string Description { get; set; }
    }

    public class PropertyDescriptorCollection
    {
        public PropertyDescriptor[] PropertyDescriptors { get; set; }
    }

    public class PropertyListViewModel : ChangeableViewModel
    {
        public PropertyListViewModel()
        {
            Properties = new BindingList<Property>();
            PropertyMap = new Dictionary<string, Property>();
            // The handler is subscribed before any property is added, so PropertyMap follows every
            // later list change.
            Properties.ListChanged += Properties_ListChanged;
        }

        public BindingList<Property> Properties { get; private set; }
        public Dictionary<string, Property> PropertyMap { get; private set; }

        public void ResetOptions()
        {
            foreach (Property property in Properties)
                property.ResetOptions();
        }

        public void ResetValues()
        {
            foreach (Property property in Properties)
                property.Reset();
        }

        /// <summary>
        /// The sub-model is registered under the property's Name before the list add; that add
        /// raises ListChanged, which rebuilds PropertyMap.
        /// </summary>
        protected void AddProperty(Property property)
        {
            RegisterSubModel(property.Name, property);
            // The lambda captures the property, so IsChanged is read each time the delegate runs
            // rather than once here.
            RegisterGetIsChangedDelegate(() => property.IsChanged);
            Properties.Add(property);
        }

        /// <summary>
        /// A null range means the option is unavailable: all four flags are cleared, while Min and
        /// Max keep whatever values they held before.
        /// </summary>
        protected void LoadPropertyOptions(RangeProperty<float> property, Range<float> range)
        {
            if (range != null)
            {
                property.IsInitialized = true;
                property.IsApplicable = true;
                property.IsEditable = true;
                property.IsVisible = true;
                property.Min = range.Min;
                property.Max = range.Max;
            }
            else
            {
                property.IsInitialized = false;
                property.IsApplicable = false;
                property.IsEditable = false;
                property.IsVisible = false;
            }
            // Update runs in both branches, so the property refreshes whether it was enabled or
            // disabled.
            property.Update();
        }

        protected void LoadPropertyOptions<T>(LookupProperty<T> property, IList<T> values)
        {
            if (values != null)
            {
                property.IsInitialized = true;
                property.IsApplicable = true;
                property.IsEditable = true;
                property.IsVisible = true;
                // Reset replaces the lookup contents with the supplied list; a null list clears it
                // instead.
                property.LookupSource.Reset(values);
            }
            else
            {
                property.IsInitialized = false;
                property.IsApplicable = false;
                property.IsEditable = false;
                property.IsVisible = false;
                property.LookupSource.Clear();
            }
            property.Update();
        }

        /// <summary>
        /// The whole map is rebuilt on every change type, and the indexer overwrites, so with two
        /// properties named alike the later one in the list wins.
        /// </summary>
        private void Properties_ListChanged(object sender, ListChangedEventArgs e)
        {
            PropertyMap.Clear();
            foreach (Property property in Properties)
            {
                PropertyMap[property.Name] = property;
            }
        }
    }
}

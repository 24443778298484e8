/*
 * Keeps a page's commands in step with its aggregated properties. Subclasses add or remove items
 * through AggregatedProperties, and the collection's change notice attaches or detaches a
 * PropertyChanged handler for each item. Any property change of an attached item then calls
 * NotifyCommands.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings.AggregatedProperties
{
    /// <summary>
    /// View model of a page that edits several items through aggregated properties; every change
    /// of one of them refreshes the page's commands.
    /// </summary>
    public abstract class AggregatedPropertyBaseViewModel : ViewModel
    {
        private readonly ObservableCollection<IAggregatedProperty> _aggregatedProperties = new ObservableCollection<IAggregatedProperty>();

        protected AggregatedPropertyBaseViewModel()
        {
            _aggregatedProperties.CollectionChanged += AggregatedPropertiesCollectionChanged;
        }

        protected ICollection<IAggregatedProperty> AggregatedProperties => _aggregatedProperties;

        /// <summary>
        /// Old items are detached before new ones are attached, so when one item replaces another,
        /// only the new one is followed.
        /// </summary>
        private void AggregatedPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (IAggregatedProperty item in e.OldItems)
                    item.PropertyChanged -= AggregatedPropertyChanged;

            if (e.NewItems != null)
                foreach (IAggregatedProperty item in e.NewItems)
                    item.PropertyChanged += AggregatedPropertyChanged;
        }

        private void AggregatedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCommands();
        }
    }
}

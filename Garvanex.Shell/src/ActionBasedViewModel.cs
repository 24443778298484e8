/*
 * Makes the view model refresh its command states whenever a registered action or an aggregated
 * property raises PropertyChanged. Each source is subscribed when it is added, and every change
 * event ends in the base class's NotifyCommands, so any enabled or disabled state that depends on
 * these objects stays current.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.AggregatedProperties;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views
{
    public abstract class ActionBasedViewModel : ChangeableViewModel
    {
        protected readonly List<IActionViewModel> Actions = new List<IActionViewModel>();
        private readonly ObservableCollection<IAggregatedProperty> _aggregatedProperties;

        protected ActionBasedViewModel()
        {
            _aggregatedProperties = new NonResetableObservableCollection<IAggregatedProperty>();
            _aggregatedProperties.CollectionChanged += AggregatedAggregatedPropertiesCollectionChanged;
        }

        protected ICollection<IAggregatedProperty> AggregatedProperties => _aggregatedProperties;

        /// <summary>
        /// Only additions are handled: NewItems is null for changes that add nothing, and items
        /// that are removed keep their subscription.
        /// </summary>
        private void AggregatedAggregatedPropertiesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;

            // Cast requires every added item to implement INotifyPropertyChanged; an item that
            // does not makes Cast throw InvalidCastException while the collection is being
            // changed.
            foreach (var item in e.NewItems.Cast<INotifyPropertyChanged>())
            {
                item.PropertyChanged += prop_PropertyChanged;
            }
        }

        private void prop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCommands();
        }

        /// <summary>
        /// Adds the action to Actions and subscribes to its PropertyChanged, so any change to the
        /// action's properties causes the commands to be re-evaluated.
        /// </summary>
        protected void RegisterAction(IActionViewModel action)
        {
            Actions.Add(action);
            action.PropertyChanged += action_PropertyChanged;
        }

        void action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCommands();
        }
    }
}

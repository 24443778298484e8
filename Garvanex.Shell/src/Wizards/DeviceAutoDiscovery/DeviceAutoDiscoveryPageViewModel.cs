/*
 * Base for pages of a device auto-discovery wizard; each page holds its parent wizard view model
 * and reports pending edits from its aggregated properties.
 */
using Garvanex.Infrastructure.Bindings.AggregatedProperties;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
	public abstract class DeviceAutoDiscoveryPageViewModel : AggregatedPropertyBaseViewModel
	{
		protected DeviceAutoDiscoveryPageViewModel(DeviceAutoDiscoveryViewModel parentViewModel)
		{
			ParentViewModel = parentViewModel;
		}

		/// <summary>
		/// True once any aggregated property reports IsChanged; false when none do or the
		/// collection is empty.
		/// </summary>
		internal bool HasUnsavedChanges
		{
			get
			{
				foreach (IAggregatedProperty aggregatedProperty in AggregatedProperties)
				{
					if (((IProperty)aggregatedProperty).IsChanged)
					{
						return true;
					}
				}

				return false;
			}
		}

		public bool IsDefault { get; protected set; }
		public DeviceAutoDiscoveryViewModel ParentViewModel { get; private set; }

		public abstract DeviceAutoDiscoveryGridViewType MultipleDeviceGridViewType { get; }
	}
}

using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// A page of the multiple-device and copy-device wizards; the wizard shows the grid the page
    /// works on beside it.
    /// </summary>
    public abstract class MultipleDevicesPageViewModel : ChangeableViewModel
    {
        /// <summary>
        /// The grid shown while this page is active.
        /// </summary>
        public abstract MultipleDeviceGridViewType GridViewType { get; }
    }
}

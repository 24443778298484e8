using Garvanex.Data;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// A model offered for a found device, with how it was found: detected by a driver, of one of
    /// the vendors the device may be from, or any other model.
    /// </summary>
    public class CategorizedDeviceModel
    {
        public enum Categories
        {
            Autodetected,
            Vendors,
            None
        }

        public CategorizedDeviceModel(DeviceModelWrapper model, Categories category)
        {
            Model = model;
            Category = category;
        }

        public DeviceModelWrapper Model { get; }

        public Categories Category { get; }
    }
}

using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Opens the device auto-discovery wizard; returns its result (with the counts of devices
        /// and channels added), or an unsuccessful one when the wizard was cancelled.
        /// </summary>
        public static DeviceAutoDiscoveryResult PerformDeviceAutodiscovery()
        {
            using (var view = new DeviceAutoDiscoveryView())
            {
                return DialogUtils.ShowDialogView(view) as DeviceAutoDiscoveryResult ?? new DeviceAutoDiscoveryResult();
            }
        }

        /// <summary>
        /// Lets the user pick one of the models offered for a found device, the detected ones
        /// first, then those of the device's vendors, then the others; true when one was taken,
        /// which is then in <paramref name="model"/>.
        /// </summary>
        public static bool SelectCategorizedModel(List<CategorizedDeviceModel> models, ref DeviceModelWrapper model)
        {
            // A model offered in several categories is listed once, under the first of them.
            var entries = models
                .OrderBy(x => x.Category)
                .GroupBy(x => x.Model.Id)
                .Select(x => x.First())
                .Select(x => (IResource)new Resource
                {
                    Id = x.Model.Id,
                    Title = string.Format(Properties.Resources.Utils_SelectCategorizedModel_Entry_Format, x.Model.GetDisplayTitle(), x.Category),
                })
                .ToList();
            var currentId = model?.Id;
            IResource selected = entries.FirstOrDefault(x => x.Id == currentId);
            if (!SelectOneResource(ref selected, entries))
            {
                return false;
            }

            var selectedId = selected.Id;
            model = models.First(x => x.Model.Id == selectedId).Model;
            return true;
        }
    }
}

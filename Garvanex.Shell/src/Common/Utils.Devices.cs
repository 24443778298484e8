using System;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick one of the device models the filter accepts, listed by title or, with
        /// <paramref name="orderByVendor"/>, by vendor first; true when one was taken, which is then
        /// in <paramref name="model"/>.
        /// </summary>
        public static bool SelectDeviceModel(Func<DeviceModelWrapper, bool> filter, ref DeviceModelWrapper model, bool orderByVendor = false)
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DeviceModelWrapper }, DatabaseType.ServerDatabase);
            var models = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.ServerDatabase).Values
                .Where(filter);
            var ordered = (orderByVendor
                    ? models.OrderBy(x => x.Vendor).ThenBy(x => x.GetDisplayTitle())
                    : models.OrderBy(x => x.GetDisplayTitle()))
                .ToList();
            var entries = ordered
                .Select(x => (IResource)new Resource { Id = x.Id, Title = x.GetDisplayTitle() })
                .ToList();
            var currentId = model?.Id;
            IResource selected = entries.FirstOrDefault(x => x.Id == currentId);
            if (!SelectOneResource(ref selected, entries))
            {
                return false;
            }

            var selectedId = selected.Id;
            model = ordered.First(x => x.Id == selectedId);
            return true;
        }
    }
}

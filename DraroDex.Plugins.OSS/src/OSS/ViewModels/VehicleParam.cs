/*
 * Builds eight vehicle type items and twelve vehicle colour items, and hooks each item's selection
 * change to ItemSummarySelectionChanged. That method gathers the selected types and colours into
 * FilterDataItemList and passes it to DataItemSelectionChanged. VehicleSearchViewModel listens for
 * the result to switch its filter on or off. Unlike the clothing filters, colour request values
 * are the ColorValue names themselves.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The vehicle attribute filter: vehicle types and colours (the values the AI server reports
    /// for vehicle_type and vehicle_color).
    /// </summary>
    public class VehicleParam : FeatureParams
    {
        public VehicleParam()
        {
            // Each type string is both the request value and the value that Select in
            // VehicleSearchViewModel matches against AI attribute values and presets.
            VehicleTypeList = new ObservableCollection<VehicleTypeItem>
            {
                CreateType("car", Properties.Resources.VehicleCarName),
                CreateType("van", Properties.Resources.VanVehicleName),
                CreateType("mini-van", Properties.Resources.MiniVan),
                CreateType("suv", Properties.Resources.VehicleSUVName),
                CreateType("truck", Properties.Resources.VehicleTruckName),
                CreateType("bus", Properties.Resources.VehicleBusName),
                CreateType("pickup", Properties.Resources.VehiclePickUpTruckName),
                CreateType("motorcycle", Properties.Resources.MotorcycleVehicleName),
            };
            VehicleColorList = new ObservableCollection<VehicleColorItem>(
                new[] { Constants.ColorValue.black, Constants.ColorValue.gray, Constants.ColorValue.white, Constants.ColorValue.beige,
                        Constants.ColorValue.brown, Constants.ColorValue.orange, Constants.ColorValue.golden, Constants.ColorValue.yellow,
                        Constants.ColorValue.green, Constants.ColorValue.blue, Constants.ColorValue.violet, Constants.ColorValue.red }
                .Select(c => new VehicleColorItem { IsSelect = false, ValueRequest = c.ToString(), DisplayStr = Utilities.FirstCharToUpper(c.ToString()), ToolTipText = Utilities.FirstCharToUpper(c.ToString()) }));
            foreach (var item in VehicleColorList)
            {
                // Type items get their ItemType and handler in CreateType; colour items get them
                // here.
                item.ItemType = Constants.FeatureItemType.Color;
                item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
            }
        }

        public ObservableCollection<VehicleTypeItem> VehicleTypeList { get; }

        public ObservableCollection<VehicleColorItem> VehicleColorList { get; }

        /// <summary>
        /// Rebuilt on every selection change and then handed to listeners.
        /// </summary>
        public List<FilterDataItem> FilterDataItemList { get; } = new List<FilterDataItem>();

        /// <summary>Announces the chosen types and colours (an empty entry per category when none is).</summary>
        public override void ItemSummarySelectionChanged()
        {
            // Types are added before colours, each with its own category.
            FilterDataItemList.Clear();
            FilterDataItemList.AddRange(VehicleTypeList.Where(t => t.IsSelect == true)
                .Select(t => new FilterDataItem { DisplayText = t.DisplayStr, ValueText = t.ValueRequest, Category = Constants.FeatureCategory.VehicleType }));
            FilterDataItemList.AddRange(VehicleColorList.Where(c => c.IsSelect == true)
                .Select(c => new FilterDataItem { DisplayText = c.DisplayStr, ValueText = c.ValueRequest, Category = Constants.FeatureCategory.VehicleColor }));
            // When nothing is selected, a single VehicleType entry with an empty ValueText is sent
            // so that listeners still hear about it. VehicleSearchViewModel reads any empty value
            // as "filter off".
            if (FilterDataItemList.Count == 0)
            {
                FilterDataItemList.Add(new FilterDataItem { ValueText = string.Empty, Category = Constants.FeatureCategory.VehicleType });
            }
            DataItemSelectionChanged(FilterDataItemList);
        }

        private VehicleTypeItem CreateType(string type, string caption)
        {
            // Style marks a type item; colour items are marked Color in the constructor.
            var item = new VehicleTypeItem { IsSelect = false, VehicleType = type, ValueRequest = type, DisplayStr = caption, ToolTipText = caption, ItemType = Constants.FeatureItemType.Style };
            item.OnHandleItemSelectionChanged += ItemSummarySelectionChanged;
            return item;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the selection handler from every item so they no longer call back into
                // this object.
                foreach (var item in VehicleTypeList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                }
                foreach (var item in VehicleColorList)
                {
                    item.OnHandleItemSelectionChanged -= ItemSummarySelectionChanged;
                }
            }
            base.Dispose(disposing);
        }
    }
}

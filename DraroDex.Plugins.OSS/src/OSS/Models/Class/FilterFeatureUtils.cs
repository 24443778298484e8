/*
 * Maps a feature name and a display state to a WPF image. The constructor fills FeatureDict by
 * converting embedded resource bitmaps. GetFeatureImage finds an image by comparing both key
 * strings against every entry, because FeatureKey has no value equality. GetInstance hands out a
 * shared instance, but the public constructor also allows separate instances, and each of these
 * builds its own dictionary.
 */
using System.Collections.Generic;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Properties;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class FilterFeatureUtils
    {
        /// <summary>
        /// Keyed by FeatureKey instances that compare by reference, so a newly built FeatureKey
        /// never finds an entry through the indexer or ContainsKey; read it through GetFeatureImage
        /// or by iterating. The public setter lets a caller replace the whole table.
        /// </summary>
        public Dictionary<FeatureKey, ImageSource> FeatureDict { get; set; }

        /// <summary>
        /// Created by the static initializer when the class is first used, which runs the
        /// constructor and converts every bitmap at that moment.
        /// </summary>
        private static FilterFeatureUtils _Instance = new FilterFeatureUtils();

        public static FilterFeatureUtils GetInstance()
        {
            // Builds a new instance only if the field is null; otherwise it returns the one made
            // by the static initializer.
            if (_Instance == null)
            {
                _Instance = new FilterFeatureUtils();
            }
            return _Instance;
        }

        public FilterFeatureUtils()
        {
            // FeatureDict has no initializer, so on a new instance this test finds it null and the
            // table is built.
            if (FeatureDict == null)
            {
                // Key2 holds the display state: "disable" for the disabled picture, an empty
                // string for the normal one, and, for vehicle types only, "selected" as well. Some
                // names share pictures: no-hat reuses the short-hair images, car reuses sedan, and
                // motorcycle reuses two-wheels. The hat pair is listed twice. Each new FeatureKey
                // is a distinct key, so Add accepts the repeats instead of throwing, and both
                // pairs use the same resources.
                FeatureDict = new Dictionary<FeatureKey, ImageSource>()
                {
                    { new FeatureKey("long-hair","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_long_type_disable)},
                    { new FeatureKey("long-hair",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_long_type_enable)},
                    { new FeatureKey("short-hair","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_disable)},
                    { new FeatureKey("short-hair",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_enable)},
                    { new FeatureKey("hat","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_disable)},
                    { new FeatureKey("hat",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_enable)},
                    { new FeatureKey("no-hat","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_disable)},
                    { new FeatureKey("no-hat",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_enable)},
                    { new FeatureKey("hat","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_disable)},
                    { new FeatureKey("hat",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_enable)},
                    //上身
                    { new FeatureKey("long-sleeves","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.tops_long_type_disable)},
                    { new FeatureKey("long-sleeves",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.tops_long_type_enable)},
                    { new FeatureKey("short-sleeves","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.tops_short_type_disable)},
                    { new FeatureKey("short-sleeves",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.tops_short_type_enable)},
                    //下身
                    { new FeatureKey("long","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_long_type_disable)},
                    { new FeatureKey("long",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_long_type_enable)},
                    { new FeatureKey("short","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_short_type_disable)},
                    { new FeatureKey("short",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_short_type_enable)},
                    //面罩
                    { new FeatureKey("have-mask","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.mask_disable)},
                    { new FeatureKey("have-mask",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.mask_enable)},
                    //面罩
                    { new FeatureKey("no-mask","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.no_mask_disable)},
                    { new FeatureKey("no-mask",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.no_mask_enable)},
                    //車輛
                    { new FeatureKey("sedan",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_rev)},
                    { new FeatureKey("sedan","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan)},
                    { new FeatureKey("sedan","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_selected)},

                    { new FeatureKey("car",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_rev)},
                    { new FeatureKey("car","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan)},
                    { new FeatureKey("car","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_selected)},

                    { new FeatureKey("van",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_van_rev)},
                    { new FeatureKey("van","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_van)},
                    { new FeatureKey("van","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_van_selected)},

                    { new FeatureKey("suv",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_suv_rev)},
                    { new FeatureKey("suv","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_suv)},
                    { new FeatureKey("suv","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_suv_selected)},

                    { new FeatureKey("truck",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_truck1_rev)},
                    { new FeatureKey("truck","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_truck1)},
                    { new FeatureKey("truck","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_truck_selected)},

                    { new FeatureKey("bus",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_bus_rev)},
                    { new FeatureKey("bus","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_bus)},
                    { new FeatureKey("bus","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_bus_selected)},

                    { new FeatureKey("pickup",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup_rev)},
                    { new FeatureKey("pickup","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup)},
                    { new FeatureKey("pickup","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup_selected)},

                   //車輛
                    { new FeatureKey("two-wheels",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_rev)},
                    { new FeatureKey("two-wheels","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels)},
                    { new FeatureKey("two-wheels","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_selected)},

                    //車輛
                    { new FeatureKey("motorcycle",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_rev)},
                    { new FeatureKey("motorcycle","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels)},
                    { new FeatureKey("motorcycle","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_selected)},

                    //車輛mini-van
                    { new FeatureKey("mini-van",string.Empty),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_minivan_rev)},
                    { new FeatureKey("mini-van","disable"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_minivan)},
                    { new FeatureKey("mini-van","selected"),(ImageSource)BaseViewModel.BitmapToImageSourceResize(Resources.car_minivan_selected)},
                };
            }
        }

        /// <summary>
        /// Looks up an image by name and state. For example, ("sedan", null) becomes ("sedan", "")
        /// and returns the picture built from car_sedan_rev, while ("sedan", "selected") returns
        /// the one from car_sedan_selected. Returns null when no entry matches.
        /// </summary>
        public ImageSource GetFeatureImage(string key1, string key2)
        {
            // Null keys become empty strings, so a missing state selects the normal-state entry
            // stored under string.Empty.
            if (key1 == null)
            {
                key1 = string.Empty;
            }

            if (key2 == null)
            {
                key2 = string.Empty;
            }

            ImageSource result = null;
            // A linear scan is needed because the dictionary cannot hash a new FeatureKey to an
            // existing one. The first entry whose two keys both match is returned, and the
            // repeated hat entries come from the same resources, so either match gives the same
            // picture.
            foreach (var item in FeatureDict)
            {
                // string.Equals here is ordinal and case-sensitive, so "Sedan" or "sedan " does
                // not match "sedan".
                if (item.Key.Key1.Equals(key1) && item.Key.Key2.Equals(key2))
                {
                    return item.Value;
                }
            }
            // Still null here, since this line is reached only when no entry matched.
            return result;
        }
    }

    /// <summary>
    /// A pair of strings naming a feature and its state. It overrides neither Equals nor
    /// GetHashCode, so two keys with the same strings are still different dictionary keys.
    /// </summary>
    public class FeatureKey
    {
        public string Key1 { get; set; }
        public string Key2{ get; set; }

        public FeatureKey(string key1, string key2)
        {
            Key1 = key1;
            Key2 = key2;
        }

        /// <summary>
        /// Joins the parts with a hyphen: ("long-hair", "disable") gives "long-hair-disable" and
        /// ("hat", "") gives "hat-".
        /// </summary>
        public override string ToString()
        {
            return Key1 + "-" + Key2;
        }
    }
}

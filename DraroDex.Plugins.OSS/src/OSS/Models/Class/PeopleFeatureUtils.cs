/*
 * Builds a table from a feature name plus a state to a resized image, and returns the image for
 * such a pair. The constructor converts each bitmap resource through
 * BaseViewModel.BitmapToImageSourceResize and stores it under a FeatureKey. GetFeatureImage then
 * scans those entries for the requested pair. A static instance is created by the field
 * initializer and handed out by GetInstance, but the constructor is public, so other instances
 * with their own converted images can also be made. People features use two states, "disable" and
 * the empty string, while vehicle types add a third, "selected".
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Properties;

using System.Collections.Generic;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class PeopleFeatureUtils
    {
        /// <summary>
        /// Created by the static field initializer, so all images are converted once when the type
        /// is initialized rather than on demand in GetInstance.
        /// </summary>
        private static PeopleFeatureUtils _Instance = new PeopleFeatureUtils();
        /// <summary>
        /// Maps a FeatureKey (feature name, state) to its image; the setter is public, so callers
        /// can replace the whole table after construction.
        /// </summary>
        public Dictionary<FeatureKey, ImageSource> FeatureDict { get; set; }

        /// <summary>
        /// Returns the shared static instance, so every caller sees the same FeatureDict and any
        /// change made through one caller is visible to all the others.
        /// </summary>
        public static PeopleFeatureUtils GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new PeopleFeatureUtils();
            }
            return _Instance;
        }

        /// <summary>
        /// Loads every feature image up front. For people features, the "disable" state uses the
        /// *_disable resource and the empty state uses the *_enable resource. For vehicles, the
        /// empty state uses the *_rev resource, "disable" uses the plain resource and "selected"
        /// uses the *_selected one. Some names share images: "no-hat" reuses the short-hair
        /// pictures, "car" the sedan ones and "motorcycle" the two-wheels ones, so either name
        /// resolves to the same image.
        /// </summary>
        public PeopleFeatureUtils()
        {
            if (FeatureDict != null)
            {
                return;
            }
            FeatureDict = new Dictionary<FeatureKey, ImageSource>();
            FeatureDict.Add(new FeatureKey("long-hair", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.hair_long_type_disable));
            FeatureDict.Add(new FeatureKey("long-hair", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.hair_long_type_enable));
            FeatureDict.Add(new FeatureKey("short-hair", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_disable));
            FeatureDict.Add(new FeatureKey("short-hair", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_enable));
            FeatureDict.Add(new FeatureKey("hat", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_disable));
            FeatureDict.Add(new FeatureKey("hat", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_enable));
            FeatureDict.Add(new FeatureKey("hat", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_disable));
            FeatureDict.Add(new FeatureKey("hat", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.hair_hat_type_enable));
            FeatureDict.Add(new FeatureKey("no-hat", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_disable));
            FeatureDict.Add(new FeatureKey("no-hat", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.hair_short_type_enable));

            // Tops, keyed by sleeve length.
            FeatureDict.Add(new FeatureKey("long-sleeves", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.tops_long_type_disable));
            FeatureDict.Add(new FeatureKey("long-sleeves", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.tops_long_type_enable));
            FeatureDict.Add(new FeatureKey("short-sleeves", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.tops_short_type_disable));
            FeatureDict.Add(new FeatureKey("short-sleeves", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.tops_short_type_enable));

            // Bottoms: these keys are just "long" and "short", which are separate from the hair
            // keys "long-hair" and "short-hair", because lookup compares the whole name exactly.
            FeatureDict.Add(new FeatureKey("long", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_long_type_disable));
            FeatureDict.Add(new FeatureKey("long", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_long_type_enable));
            FeatureDict.Add(new FeatureKey("short", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_short_type_disable));
            FeatureDict.Add(new FeatureKey("short", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.bottoms_short_type_enable));

            // Mask presence; each value has its own disabled and enabled images.
            FeatureDict.Add(new FeatureKey("have-mask", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.mask_disable));
            FeatureDict.Add(new FeatureKey("have-mask", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.mask_enable));
            FeatureDict.Add(new FeatureKey("no-mask", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.no_mask_disable));
            FeatureDict.Add(new FeatureKey("no-mask", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.no_mask_enable));

            // Vehicle types carry three states, so for any vehicle name a caller can ask for the
            // empty, "disable" or "selected" image.
            FeatureDict.Add(new FeatureKey("sedan", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_rev));
            FeatureDict.Add(new FeatureKey("sedan", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan));
            FeatureDict.Add(new FeatureKey("sedan", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_selected));
            FeatureDict.Add(new FeatureKey("car", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_rev));
            FeatureDict.Add(new FeatureKey("car", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan));
            FeatureDict.Add(new FeatureKey("car", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_sedan_selected));
            FeatureDict.Add(new FeatureKey("van", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_van_rev));
            FeatureDict.Add(new FeatureKey("van", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_van));
            FeatureDict.Add(new FeatureKey("van", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_van_selected));
            FeatureDict.Add(new FeatureKey("suv", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_suv_rev));
            FeatureDict.Add(new FeatureKey("suv", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_suv));
            FeatureDict.Add(new FeatureKey("suv", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_suv_selected));
            FeatureDict.Add(new FeatureKey("truck", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_truck1_rev));
            FeatureDict.Add(new FeatureKey("truck", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_truck1));
            FeatureDict.Add(new FeatureKey("truck", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_truck_selected));
            FeatureDict.Add(new FeatureKey("bus", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_bus_rev));
            FeatureDict.Add(new FeatureKey("bus", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_bus));
            FeatureDict.Add(new FeatureKey("bus", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_bus_selected));
            FeatureDict.Add(new FeatureKey("pickup", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup_rev));
            FeatureDict.Add(new FeatureKey("pickup", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup));
            FeatureDict.Add(new FeatureKey("pickup", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_pickup_selected));
            FeatureDict.Add(new FeatureKey("two-wheels", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_rev));
            FeatureDict.Add(new FeatureKey("two-wheels", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels));
            FeatureDict.Add(new FeatureKey("two-wheels", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_selected));
            FeatureDict.Add(new FeatureKey("motorcycle", string.Empty), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_rev));
            FeatureDict.Add(new FeatureKey("motorcycle", "disable"), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels));
            FeatureDict.Add(new FeatureKey("motorcycle", "selected"), BaseViewModel.BitmapToImageSourceResize(Resources.car_twoWheels_selected));
        }

        /// <summary>
        /// Finds the image for a feature name and state by walking every entry and comparing Key1
        /// and Key2 with string Equals, which is ordinal and case-sensitive, so "Hat" does not
        /// match "hat". Because it scans instead of using the dictionary indexer, matching depends
        /// only on the two strings, not on how FeatureKey defines equality or hashing. For example,
        /// GetFeatureImage("sedan", null) returns the car_sedan_rev image. When no entry matches,
        /// the method returns null.
        /// </summary>
        public ImageSource GetFeatureImage(string key1, string key2)
        {
            // Null arguments become the empty string, so a missing state selects the empty-state
            // entry instead of never matching.
            if (key1 == null)
            {
                key1 = string.Empty;
            }
            if (key2 == null)
            {
                key2 = string.Empty;
            }
            ImageSource result = null;
            // A linear pass over a few dozen entries; the first match in enumeration order is
            // returned at once.
            foreach (KeyValuePair<FeatureKey, ImageSource> item in FeatureDict)
            {
                if (item.Key.Key1.Equals(key1) && item.Key.Key2.Equals(key2))
                {
                    return item.Value;
                }
            }
            return result;
        }
    }
}

/*
 * Holds the vehicle filter state for both tabs. On the Filter tab, that is the type and colour
 * selections inside VehicleParam plus two similarity steps and the colour-only flag. On the Free
 * text tab, it is a matching prompt and an exclude prompt. VehicleParam's published item list
 * decides whether the filter is on. SetParameterSearchRequest writes the Filter tab values into
 * the request. The preset methods save and restore both tabs. SetAttributesToFilter loads a hit's
 * attributes into the Filter tab. The reset, restore and load paths all call
 * ResetVehicleValue(false) first and then select items through the static Select helper.
 */
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels.FeatureItem;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The vehicle filter of the forensic search. On the Filter tab it searches by vehicle type and
    /// colour (each with a similarity step, colour images only if asked); on the Free text tab by
    /// a prompt to match and one to exclude, as the people filter does.
    /// </summary>
    public class VehicleSearchViewModel : ParentFilterControlViewModel
    {
        private SelectedTabVehicleSearch _SelectedTab = SelectedTabVehicleSearch.Filter;
        private string _FreeTextMatching = string.Empty;
        private string _FreeTextWithout = string.Empty;
        /// <summary>
        /// The free text similarity is kept as text, with a default of "60".
        /// </summary>
        private string _FreeTextSimilarity = "60";
        private bool _IsInvalidFreeTextMatching;
        private bool _IsValidFreeTextExclude;
        private double _VehicleTypeSimilarity = 1d;
        private double _VehicleColorSimilarity = 1d;
        private bool _IsColorImageOnly;

        public delegate void OnHandleSelectedTabEventHandler();

        /// <summary>Raised when the tab changes (the sort offered depends on it).</summary>
        public event OnHandleSelectedTabEventHandler OnHandleSelectedTab;

        public VehicleSearchViewModel()
        {
            FilterType = SystemType.Vehicle;
            VehicleParam = new VehicleParam();
            // This subscription is what turns the filter on and off in response to item
            // selections.
            VehicleParam.OnHandleDataItemChanged += VehicleDataItemChanged;
        }

        public VehicleParam VehicleParam { get; }

        public SelectedTabVehicleSearch SelectedTab
        {
            get => _SelectedTab;
            set
            {
                // PropertyChanged always fires, but OnHandleSelectedTab fires only when the tab
                // actually changes.
                bool changed = _SelectedTab != value;
                _SelectedTab = value;
                OnPropertyChanged();
                if (changed)
                {
                    OnHandleSelectedTab?.Invoke();
                }
            }
        }

        public string FreeTextMatching { get => _FreeTextMatching; set { _FreeTextMatching = value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged(); } }
        public string FreeTextWithout { get => _FreeTextWithout; set { _FreeTextWithout = value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged(); } }
        /// <summary>
        /// Unlike the prompts, changing the similarity does not notify the parent filter control.
        /// </summary>
        public string FreeTextSimilarity { get => _FreeTextSimilarity; set { _FreeTextSimilarity = value; OnPropertyChanged(); } }

        /// <summary>Marks the matching prompt as missing or too long.</summary>
        public bool IsInvalidFreeTextMatching { get => _IsInvalidFreeTextMatching; set { _IsInvalidFreeTextMatching = value; OnPropertyChanged(); } }

        /// <summary>Marks the exclude prompt as not valid (too long); the name is the one the search reads.</summary>
        public bool IsValidFreeTextExclude { get => _IsValidFreeTextExclude; set { _IsValidFreeTextExclude = value; OnPropertyChanged(); } }

        /// <summary>Similarity steps (0 low, 1 middle, 2 high) of the type and the colour.</summary>
        public double VehicleTypeSimilarity { get => _VehicleTypeSimilarity; set { _VehicleTypeSimilarity = value; OnPropertyChanged(); } }
        public double VehicleColorSimilarity { get => _VehicleColorSimilarity; set { _VehicleColorSimilarity = value; OnPropertyChanged(); } }

        public bool IsColorImageOnly { get => _IsColorImageOnly; set { _IsColorImageOnly = value; OnPropertyChanged(); OnHandleFilterItemSelectionChanged(); } }

        private void VehicleDataItemChanged(List<FilterDataItem> items)
        {
            // The filter is on when any published item has a value. For example, one chosen colour
            // gives true, while VehicleParam's single empty placeholder gives false.
            IsOnFilterItem = items.Any(i => !string.IsNullOrEmpty(i.ValueText));
            OnHandleFilterItemSelectionChanged();
        }

        /// <summary>Clears types, colours and prompts; the filter switches off.</summary>
        public void ResetVehicleValue(bool isDeselectAll)
        {
            foreach (FeatureItem.FeatureItem item in VehicleParam.VehicleTypeList.Cast<FeatureItem.FeatureItem>().Concat(VehicleParam.VehicleColorList))
            {
                // The flag is raised only around each deselection and cleared straight after, so
                // it never stays set.
                item.IsFlagNotRaiseChange = true;
                item.IsSelect = false;
                item.IsFlagNotRaiseChange = false;
            }
            FreeTextMatching = string.Empty;
            FreeTextWithout = string.Empty;
            IsInvalidFreeTextMatching = false;
            IsValidFreeTextExclude = false;
            IsColorImageOnly = false;
            VehicleTypeSimilarity = 1d;
            VehicleColorSimilarity = 1d;
            // Only a full deselect returns to the Filter tab. The restore and load paths pass
            // false and set the tab themselves.
            if (isDeselectAll)
            {
                SelectedTab = SelectedTabVehicleSearch.Filter;
            }
            // Set last, after the setters above have sent their notifications.
            IsOnFilterItem = false;
        }

        /// <summary>The "apply to all" threshold sets both similarity steps.</summary>
        public void ApplyToAllThresholdFilters(double value, SystemType filterType)
        {
            // Both steps always move together. For example, 0 puts both on the low step.
            VehicleTypeSimilarity = value;
            VehicleColorSimilarity = value;
        }

        /// <summary>Fills the Filter tab's part of the vehicle section: chosen types and colours with their similarity.</summary>
        public void SetParameterSearchRequest(ref ThumbnailSearchRequest request)
        {
            var section = request.SectionVehicle;
            var types = VehicleParam.VehicleTypeList.Where(t => t.IsSelect == true).Select(t => t.ValueRequest).ToList();
            var colors = VehicleParam.VehicleColorList.Where(c => c.IsSelect == true).Select(c => c.ValueRequest).ToList();
            // Types and colours are written only when something is selected. Otherwise the
            // section's existing values stay as they are.
            if (types.Count > 0)
            {
                section.VehicleType = types;
                section.VehicleTypeSimilarity = Utilities.Get3StepSimilarityText(VehicleTypeSimilarity);
            }
            if (colors.Count > 0)
            {
                section.VehicleColor = colors;
                section.VehicleColorSimilarity = Utilities.Get3StepSimilarityText(VehicleColorSimilarity);
            }
            // DayNight is always written; it is null when colour-only is off.
            section.DayNight = IsColorImageOnly ? ColorImageOnlyParameter.color.ToString() : null;
        }

        public void AddNewPresetVehicleSearch(ref UserPresetData userPresetData)
        {
            var preset = userPresetData.VehiclePreset;
            preset.SearchType = SelectedTab;
            preset.SelectedItems = VehicleParam.VehicleTypeList.Where(t => t.IsSelect == true).Select(t => t.ValueRequest).ToList();
            preset.SelectedItemColors = VehicleParam.VehicleColorList.Where(c => c.IsSelect == true).Select(c => c.ValueRequest).ToList();
            // Invariant culture saves 0.5 as "0.5" on any locale, and ParseStep reads it back the
            // same way.
            preset.ItemSimilarity = VehicleTypeSimilarity.ToString(CultureInfo.InvariantCulture);
            preset.ItemColorSimilarity = VehicleColorSimilarity.ToString(CultureInfo.InvariantCulture);
            // Saved as "yes" or "no"; the restore path treats only an exact "yes" as on.
            preset.ColorOnlyImage = IsColorImageOnly ? "yes" : "no";
            preset.FreeTextMatching = FreeTextMatching;
            preset.FreeTextWithout = FreeTextWithout;
            preset.FreeTextSimilarity = FreeTextSimilarity;
        }

        public void RestorePresetVehicleSearch(VehicleItemPreset preset)
        {
            if (preset == null || !preset.IsFilterControlTurnOn)
            {
                return;
            }
            // Resetting first leaves any item that is not in the preset deselected.
            ResetVehicleValue(false);
            SelectedTab = preset.SearchType;
            Select(VehicleParam.VehicleTypeList, preset.SelectedItems);
            Select(VehicleParam.VehicleColorList, preset.SelectedItemColors);
            VehicleTypeSimilarity = ParseStep(preset.ItemSimilarity);
            VehicleColorSimilarity = ParseStep(preset.ItemColorSimilarity);
            // A null value, or any casing other than "yes", turns colour-only off.
            IsColorImageOnly = "yes".Equals(preset.ColorOnlyImage);
            FreeTextMatching = preset.FreeTextMatching ?? string.Empty;
            FreeTextWithout = preset.FreeTextWithout ?? string.Empty;
            // An empty saved similarity keeps the current value, which is "60" unless something
            // has already changed it.
            FreeTextSimilarity = string.IsNullOrEmpty(preset.FreeTextSimilarity) ? FreeTextSimilarity : preset.FreeTextSimilarity;
            // The filter is switched on even when the preset selected nothing.
            IsOnFilterItem = true;
        }

        /// <summary>
        /// Puts a hit's attributes (vehicle_type, vehicle_color) into the Filter tab, with the low
        /// similarity step when asked; dayNight "color" keeps the search to colour images.
        /// </summary>
        public void SetAttributesToFilter(List<HighScoreAttribute> attributes, bool isSetSimilarityToLow, string dayNight)
        {
            // Any exception is logged and not rethrown, so the filter can be left partly loaded.
            try
            {
                ResetVehicleValue(false);
                SelectedTab = SelectedTabVehicleSearch.Filter;
                Select(VehicleParam.VehicleTypeList, attributes.Where(a => "vehicle_type".Equals(a.AttributeItem)).Select(a => a.AttributeValue));
                Select(VehicleParam.VehicleColorList, attributes.Where(a => "vehicle_color".Equals(a.AttributeItem)).Select(a => a.AttributeValue));
                if (isSetSimilarityToLow)
                {
                    // Step 0 is the low step for both type and colour.
                    ApplyToAllThresholdFilters(0d, SystemType.Vehicle);
                }
                // Only the exact text "color" turns colour-only on.
                IsColorImageOnly = ColorImageOnlyParameter.color.ToString().Equals(dayNight);
                IsOnFilterItem = true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private static void Select<T>(IEnumerable<T> items, IEnumerable<string> values) where T : FeatureItem.FeatureItem
        {
            // Matching ignores case, and null values are dropped. For example, "SUV" selects the
            // "suv" item, and values with no matching item are ignored. This helper only selects;
            // it never deselects.
            var wanted = (values ?? Enumerable.Empty<string>()).Where(v => v != null).Select(v => v.ToLower()).ToList();
            foreach (var item in items.Where(i => wanted.Contains(i.ValueRequest.ToLower())))
            {
                item.IsSelect = true;
            }
        }

        private static double ParseStep(string value)
        {
            // A null or unparsable value falls back to 1, the middle step. For example, "2" gives
            // 2 and "abc" gives 1.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double step) ? step : 1d;
        }
    }
}

/*
 * Base for the feature search presets. It holds selected values, the lists offered for selection,
 * colors, directions and similarity settings, mostly as strings. The constructor creates only
 * SelectedItems and SelectedItemColors; the other lists stay null until a caller or subclass
 * assigns them. Dispose empties and drops the selected lists and nulls several strings.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class FeaturePreset : IDisposable
    {
        public FeaturePreset()
        {
            this.SelectedItems = new List<string>();
            this.SelectedItemColors = new List<string>();
        }

        public List<string> SelectedItems { get; set; }

        public List<string> ItemSelectList { get; set; }

        public List<string> SelectedItemColors { get; set; }

        public List<string> ItemColorSelectList { get; set; }

        public List<string> SelectedDirections { get; set; }

        public List<string> ItemDirectionSelectList { get; set; }

        public string RecognizableFace { get; set; }

        public string ColorOnlyImage { get; set; }

        public string ExcludeColorSelect { get; set; }

        public string ItemSimilarity { get; set; }

        public string ItemColorSimilarity { get; set; }

        public bool IsFilterControlTurnOn { get; set; }

        /// <summary>
        /// Nullable, so null is a third state distinct from true and false.
        /// </summary>
        public bool? IsFilterControlVisible { get; set; }

        public string IncludeSimilarSelect { get; set; }
        public string ColorIncludedValue { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    // Clear empties the list object itself, so any other holder of the same
                    // reference sees it emptied too. The null checks cover lists that were never
                    // created or were set to null through the public setters.
                    if (this.SelectedItems != null)
                    {
                        this.SelectedItems.Clear();
                        this.SelectedItems = null;
                    }

                    if (this.SelectedItemColors != null)
                    {
                        this.SelectedItemColors.Clear();
                        this.SelectedItemColors = null;
                    }

                    if (this.SelectedDirections != null)
                    {
                        this.SelectedDirections.Clear();
                        this.SelectedDirections = null;
                    }
                    // The select lists, IncludeSimilarSelect, ColorIncludedValue and the two flags
                    // keep their values.
                    this.RecognizableFace = null;
                    this.ColorOnlyImage = null;
                    this.ExcludeColorSelect = null;
                    this.ItemSimilarity = null;
                    this.ItemColorSimilarity = null;
                }
            }
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

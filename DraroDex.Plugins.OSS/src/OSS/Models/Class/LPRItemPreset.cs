/*
 * FeaturePreset that holds a list of LPRItem entries. Its constructor also creates
 * SelectedDirections, which the base constructor leaves null.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class LPRItemPreset : FeaturePreset, IDisposable
    {
        public LPRItemPreset()
        {
            this.LPRItems = new List<LPRItem>();
            this.SelectedDirections = new List<string>();
        }

        public List<LPRItem> LPRItems { get; set; }
    }

}

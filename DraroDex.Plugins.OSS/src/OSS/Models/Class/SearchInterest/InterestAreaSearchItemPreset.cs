using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    /// <summary>
    /// The region-of-interest part of a search preset: for each camera, the areas drawn on its
    /// snapshot.
    /// </summary>
    public class InterestAreaSearchItemPreset
    {
        public List<CameraPresetItem> CameraPresetItems { get; set; } = new List<CameraPresetItem>();
    }
}

/*
 * Region-of-interest model whose regions stay numbered by their list position. AddRegion appends a
 * region with the next index, and RemoveRegion removes one and renumbers the rest. It also keeps
 * the UI properties object attached through SetUiProperties.
 */
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    internal class GarvanexRoi : Roi , IUiPropertiesProvider
    {
        

        public GarvanexRoi()
        {
            Title = DefaultTitle;
        }

        public string DefaultTitle => string.Format("Region of interest");

        private IUiProperties _uiProperties;

        public IUiProperties GetUiProperties()
        {
            return _uiProperties;
        }

        public void SetUiProperties(IUiProperties uiProperties)
        {
            _uiProperties = uiProperties;
        }

        public void AddRegion(GarvanexRoiRegion region)
        {
            // The index is set from the count before the add, so with two regions the new one gets
            // 2 and is titled "Region 3".
            region.Index = Regions.Count;
            Regions.Add(region);
        }

        public void RemoveRegion(GarvanexRoiRegion region)
        {
            Regions.Remove(region);
            // Closes the gap left by the removal: removing index 1 from [0,1,2] leaves the last
            // region renumbered to 1.
            UpdateRegions();
        }

        public bool CanRemoveRegion(GarvanexRoiRegion region)
        {
            // Ignores the argument and only allows removal while more than one region exists, so
            // the last region cannot be removed.
            return Regions.Count > 1;
        }

        private void UpdateRegions()
        {
            // The cast expects every entry in Regions to be a GarvanexRoiRegion.
            for (int i = 0; i < Regions.Count; i++)
            {
                ((GarvanexRoiRegion)Regions[i]).Index = i;
            }
        }

    }
}

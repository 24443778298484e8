/*
 * Empty FeaturePreset subclass; the base supplies all its state and disposal.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class BagItemPreset : FeaturePreset
    {       
        public BagItemPreset()
        {
        }
    }
}

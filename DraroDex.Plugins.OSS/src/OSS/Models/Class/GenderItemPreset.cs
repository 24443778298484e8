/*
 * Empty FeaturePreset subclass; everything comes from the base class.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class GenderItemPreset : FeaturePreset
    {       
        public GenderItemPreset()
        {
           
        }
    }
}

/*
 * Empty FeaturePreset subclass; state and disposal are inherited from the base.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class HairItemPreset : FeaturePreset
    {       
        public HairItemPreset()
        {
           
        }
    }
}

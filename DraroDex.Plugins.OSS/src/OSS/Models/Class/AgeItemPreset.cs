/*
 * Empty FeaturePreset subclass; all its state and disposal come from the base.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class AgeItemPreset : FeaturePreset
    {       
        public AgeItemPreset()
        {
           
        }
    }

}

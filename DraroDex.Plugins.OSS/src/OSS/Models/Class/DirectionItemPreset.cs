/*
 * Empty FeaturePreset subclass; state and disposal are inherited unchanged.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class DirectionItemPreset : FeaturePreset
    {       
        public DirectionItemPreset()
        {
           
        }
    }
}

/*
 * FeaturePreset subclass with no members of its own beyond the base.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class GlassesItemPreset : FeaturePreset
    {       
        public GlassesItemPreset()
        {
           
        }
    }
}

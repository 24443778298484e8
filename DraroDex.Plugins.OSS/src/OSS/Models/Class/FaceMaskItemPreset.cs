/*
 * FeaturePreset subclass that adds no members of its own.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class FaceMaskItemPreset : FeaturePreset
    {       
        public FaceMaskItemPreset()
        {
           
        }
    }
}

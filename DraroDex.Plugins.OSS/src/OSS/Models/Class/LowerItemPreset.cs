/*
 * FeaturePreset subclass with no added members; the base provides everything.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class LowerItemPreset : FeaturePreset
    {       
        public LowerItemPreset()
        {
           
        }
    }
}

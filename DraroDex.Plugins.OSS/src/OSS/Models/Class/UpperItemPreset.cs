/*
 * Upper-garment preset; it adds nothing to FeaturePreset.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class UpperItemPreset:FeaturePreset
    {
        public UpperItemPreset()
        {
        }
    }
}

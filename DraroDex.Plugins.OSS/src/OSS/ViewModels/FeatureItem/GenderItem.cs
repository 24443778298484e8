/*
 * A FeatureItem subtype adding no members beyond its parameterless constructor.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class GenderItem : FeatureItem
    {
        public GenderItem()
        {

        }
    }
}

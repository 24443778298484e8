/*
 * A FeatureItem subtype that adds nothing beyond a parameterless constructor.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class AgeItem : FeatureItem
    {
        public AgeItem()
        {

        }
    }
}

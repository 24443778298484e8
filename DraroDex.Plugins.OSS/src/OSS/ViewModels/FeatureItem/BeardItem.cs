/*
 * A FeatureItem subtype that declares no state, only a parameterless constructor.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class BeardItem : FeatureItem
    {
        public BeardItem()
        {

        }
    }
}

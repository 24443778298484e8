/*
 * A FeatureItem subtype with only a parameterless constructor and no members of its own.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class BagItem : FeatureItem
    {
        public BagItem()
        {

        }
    }
}

/*
 * A FeatureItem subtype whose only member is a parameterless constructor.
 */
namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class GlassesItem : FeatureItem
    {
        public GlassesItem()
        {

        }
    }
}

using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The part of the forensic search model that the filter view models share without an
    /// instance: the attribute icons (enabled and greyed) of the people and vehicle filters.
    /// </summary>
    public partial class ThumbnailSearchViewModel : AIPluginViewModel
    {
        public static FilterFeatureUtils FeatureUtils => FilterFeatureUtils.GetInstance();
    }
}

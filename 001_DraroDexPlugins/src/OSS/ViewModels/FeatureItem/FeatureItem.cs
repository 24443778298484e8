using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class FeatureItem : ViewModelBase
    {
    }
}

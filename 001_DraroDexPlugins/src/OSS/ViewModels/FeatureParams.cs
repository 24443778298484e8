namespace DraroDex.Plugins.OSS.ViewModels
{
    public class FeatureParams : ViewModelBase
    {
    }
}

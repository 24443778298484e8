namespace DraroDex.Plugins.OSS.ViewModels
{
    public class UpperParam : FeatureParams
    {
    }
}

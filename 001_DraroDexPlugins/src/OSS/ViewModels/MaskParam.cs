namespace DraroDex.Plugins.OSS.ViewModels
{
    public class MaskParam : FeatureParams
    {
    }
}

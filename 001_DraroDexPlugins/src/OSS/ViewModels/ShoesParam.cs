namespace DraroDex.Plugins.OSS.ViewModels
{
    public class ShoesParam : FeatureParams
    {
    }
}

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel
    {
    }
}

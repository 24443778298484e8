namespace DraroDex.Plugins.OSS.ViewModels
{
    public class ResultThumbnailSearchViewModel : ViewModelBase
    {
    }
}

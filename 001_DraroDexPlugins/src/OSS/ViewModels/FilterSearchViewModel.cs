namespace DraroDex.Plugins.OSS.ViewModels
{
    public class FilterSearchViewModel : ViewModelBase
    {
    }
}

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class InterestAreaSearchViewModel : ViewModelBase
    {
    }
}

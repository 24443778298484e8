namespace DraroDex.Plugins.OSS.ViewModels
{
    public class FilterLicensePlateViewModel : ViewModelBase
    {
    }
}

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class VehicleSearchViewModel : ViewModelBase
    {
    }
}

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class DateTimeViewModel : ViewModelBase
    {
    }
}

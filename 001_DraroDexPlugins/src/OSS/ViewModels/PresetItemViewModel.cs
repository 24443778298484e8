namespace DraroDex.Plugins.OSS.ViewModels
{
    public class PresetItemViewModel : ViewModelBase
    {
    }
}

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class PluginMenuViewModel : ViewModelBase
    {
    }
}

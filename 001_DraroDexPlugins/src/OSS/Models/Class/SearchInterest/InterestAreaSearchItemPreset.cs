namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class InterestAreaSearchItemPreset
    {
    }
}

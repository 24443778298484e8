namespace DraroDex.Plugins.OSS.Models
{
    public class SortItem
    {
    }
}

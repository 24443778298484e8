namespace DraroDex.Plugins.OSS.Models.SyncFace
{
    public class ItemFilter
    {
    }
}

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class ThumbnailModel
    {
    }
}

namespace DraroDex.Plugins.OSS.Domain.Models.Interface
{
    /// <summary>A thumbnail model that fills itself from a server search hit.</summary>
    public interface IThumbnail
    {
        void ConvertObjectToModel(object obj, string base64Thumbnail);
    }
}

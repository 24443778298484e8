using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>A vehicle hit: its box comes with it, as text.</summary>
    public class VehicleThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        public string CoordinateX { get; set; }
        public string CoordinateY { get; set; }

        /// <summary>obj must be a ThumbnailItemResult, otherwise the cast throws.</summary>
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            var result = (ThumbnailItemResult)obj;
            CoordinateX = result.CoordinateX;
            CoordinateY = result.CoordinateY;
            FillFromResult(result, base64Thumbnail);
        }
    }
}

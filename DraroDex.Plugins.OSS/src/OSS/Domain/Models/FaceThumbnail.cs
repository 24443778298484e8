using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>A face hit: the face box comes with it, as text, as the server sent it.</summary>
    public class FaceThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        /// <summary>obj must be a ThumbnailItemResult, otherwise the cast throws.</summary>
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            var result = (ThumbnailItemResult)obj;
            FaceCoordinateXStr = result.FaceCoordinateX;
            FaceCoordinateYStr = result.FaceCoordinateY;
            FaceWidthStr = result.FaceWidth;
            FaceHeightStr = result.FaceHeight;
            FillFromResult(result, base64Thumbnail);
        }
    }
}

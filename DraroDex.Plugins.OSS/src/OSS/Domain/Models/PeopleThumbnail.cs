using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>A person hit: the upper-body and face boxes come with it, as text.</summary>
    public class PeopleThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        /// <summary>The upper-body box in pixels (0 when the server sent none).</summary>
        public int UpperbodyCoordinateX { get; set; }
        public int UpperbodyCoordinateY { get; set; }
        public int UpperbodyWidth { get; set; }
        public int UpperbodyHeight { get; set; }

        /// <summary>A person can be searched again by face only when a face box was found on it.</summary>
        public bool IsAllowResearchFaceOption =>
            int.TryParse(FaceWidthStr, out int width) && width > 0 && int.TryParse(FaceHeightStr, out int height) && height > 0;

        /// <summary>obj must be a ThumbnailItemResult, otherwise the cast throws.</summary>
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            var result = (ThumbnailItemResult)obj;
            int.TryParse(result.UpperBodyCoordinateX, out int x);
            int.TryParse(result.UpperBodyCoordinateY, out int y);
            int.TryParse(result.UpperBodyWidth, out int width);
            int.TryParse(result.UpperBodyHeight, out int height);
            UpperbodyCoordinateX = x;
            UpperbodyCoordinateY = y;
            UpperbodyWidth = width;
            UpperbodyHeight = height;
            FaceCoordinateXStr = result.FaceCoordinateX;
            FaceCoordinateYStr = result.FaceCoordinateY;
            FaceWidthStr = result.FaceWidth;
            FaceHeightStr = result.FaceHeight;
            FillFromResult(result, base64Thumbnail);
        }
    }
}

using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>A person hit: the upper-body and face boxes come with it, as text.</summary>
    public class PeopleThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        public string UpperbodyCoordinateX { get; set; }
        public string UpperbodyCoordinateY { get; set; }
        public string UpperbodyWidth { get; set; }
        public string UpperbodyHeight { get; set; }
        public string FaceCoordinateXStr { get; set; }
        public string FaceCoordinateYStr { get; set; }
        public string FaceWidthStr { get; set; }
        public string FaceHeightStr { get; set; }

        /// <summary>obj must be a ThumbnailItemResult, otherwise the cast throws.</summary>
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            var result = (ThumbnailItemResult)obj;
            UpperbodyCoordinateX = result.UpperBodyCoordinateX;
            UpperbodyCoordinateY = result.UpperBodyCoordinateY;
            UpperbodyWidth = result.UpperBodyWidth;
            UpperbodyHeight = result.UpperBodyHeight;
            FaceCoordinateXStr = result.FaceCoordinateX;
            FaceCoordinateYStr = result.FaceCoordinateY;
            FaceWidthStr = result.FaceWidth;
            FaceHeightStr = result.FaceHeight;
            FillFromResult(result, base64Thumbnail);
        }
    }
}

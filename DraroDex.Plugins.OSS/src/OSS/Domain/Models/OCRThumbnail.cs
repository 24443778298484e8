/*
 * Fills an OCR thumbnail from a search result the same way the container model does. The
 * difference is that IsNotDisplayPlateImage is true only when the user's
 * OCR_ThumbnailDisplayOptions equals "WholeImage". The one base64 string fills both image fields,
 * and ConvertBitmapImage runs after every field is set.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class OCRThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        public OCRThumbnail()
        {
        }
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            // A null argument, or one of another type, throws here before any field is assigned.
            var result = (ThumbnailItemResult)obj;
            this.SystemType = result.SystemType;
            this.SourceType = result.SourceType;
            this.ThumbnailKey = result.ThumbnailKey;
            this.ThumbnailKeyPlate = result.ThumbnailKeyPlate;
            this.DegreeOfSimilarity = result.DegreeOfSimilarity;
            this.ThumbnailBase64 = base64Thumbnail;
            this.ThumbnailPlateBase64 = base64Thumbnail;
            this.Attributes = result.HighScoreAttribute;
            this.IsNotDisplayPlateImage = System.Convert.ToBoolean(DraroDexFactory.CurrentUser.OCR_ThumbnailDisplayOptions.Equals("WholeImage"));
            this.ConvertBitmapImage();
        }
    }
}

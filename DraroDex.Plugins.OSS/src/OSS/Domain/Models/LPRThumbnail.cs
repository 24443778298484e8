/*
 * Turns a ThumbnailItemResult and a base64 image into this LPR thumbnail model, copying its keys,
 * similarity and high-score attributes, then setting from the current user's display option
 * whether the plate image is hidden, and finally calling ConvertBitmapImage.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class LPRThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        public LPRThumbnail()
        {
        }
        /// <summary>
        /// obj must be a ThumbnailItemResult, otherwise the cast throws. It reads the shared
        /// ThumbnailDisplayOptions.
        /// </summary>
        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            var result = (ThumbnailItemResult)obj;
            this.SystemType = result.SystemType;
            this.SourceType = result.SourceType;
            this.ThumbnailKey = result.ThumbnailKey;
            this.ThumbnailKeyPlate = result.ThumbnailKeyPlate;
            this.DegreeOfSimilarity = result.DegreeOfSimilarity;
            this.ThumbnailBase64 = base64Thumbnail;
            // The same base64 string fills both the whole-image and plate-image fields.
            this.ThumbnailPlateBase64 = base64Thumbnail;
            this.Attributes = result.HighScoreAttribute;
            // True only for an exact, case-sensitive "WholeImage".
            this.IsNotDisplayPlateImage = System.Convert.ToBoolean(DraroDexFactory.CurrentUser.ThumbnailDisplayOptions.Equals("WholeImage"));
            // Called last, after every field above has been assigned.
            this.ConvertBitmapImage();
        }
    }
}

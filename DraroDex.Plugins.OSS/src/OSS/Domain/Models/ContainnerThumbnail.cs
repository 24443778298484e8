/*
 * Fills a container thumbnail from a search result. ConvertObjectToModel casts the object to
 * ThumbnailItemResult and copies its keys, types, similarity and high-score attributes. It puts
 * the one base64 string into both the whole-image and plate-image fields. IsNotDisplayPlateImage
 * is true only when the user's ThumbnailDisplayOptions equals "WholeImage". ConvertBitmapImage
 * runs last.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    class ContainnerThumbnail : BaseThumbnail, Interface.IThumbnail
    {
        public ContainnerThumbnail()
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
            this.IsNotDisplayPlateImage = System.Convert.ToBoolean(DraroDexFactory.CurrentUser.ThumbnailDisplayOptions.Equals("WholeImage"));
            this.ConvertBitmapImage();
        }
    }
}

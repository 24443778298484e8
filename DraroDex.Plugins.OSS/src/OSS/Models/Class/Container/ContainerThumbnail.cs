/*
 * Thumbnail for container search results: ConvertObjectToModel copies one thumbnail result into
 * the inherited thumbnail properties, sets the plate-image flag from the current user's display
 * option, and then calls the base bitmap conversion.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response;
using System;

namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerThumbnail : BaseThumbnail
    {
        public ContainerThumbnail() : base()
        {
        }

        public void ConvertObjectToModel(object obj, string base64Thumbnail)
        {
            // A non-null obj of any other type throws InvalidCastException here; a null obj passes
            // the cast and then throws NullReferenceException on the next line.
            var result = (Domain.Response.ThumbnailResponse.ThumbnailItemResult)obj;
            SystemType = result.SystemType;
            SourceType = result.SourceType;
            ThumbnailKey = result.ThumbnailKey;
            ThumbnailKeyPlate = result.ThumbnailKeyPlate;
            DegreeOfSimilarity = result.DegreeOfSimilarity;
            ThumbnailBase64 = base64Thumbnail;
            // The same base64 string fills both the whole and the plate thumbnail.
            ThumbnailPlateBase64 = base64Thumbnail;
            Attributes = result.HighScoreAttribute;
            // True only when the user's option equals exactly WholeContainerCode;
            // Convert.ToBoolean on a bool returns it unchanged.
            IsNotDisplayPlateImage = Convert.ToBoolean(DraroDexFactory.CurrentUser.ThumbnailDisplayOptions.Equals("WholeContainerCode"));
            base.ConvertBitmapImage();
        }
    }
}

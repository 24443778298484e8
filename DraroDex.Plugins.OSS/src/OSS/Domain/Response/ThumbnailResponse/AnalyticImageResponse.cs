using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse
{
    /// <summary>
    /// What the local detector found in an image: one box per object with its label and score.
    /// The detector writes these names as they stand.
    /// </summary>
    public class AnalyticImageResponse
    {
        public List<AnalyticImageItemResponse> AnalyticThumbnails { get; set; }
    }

    public class AnalyticImageItemResponse
    {
        public string Lable { get; set; }

        public float Score { get; set; }

        public float XMin { get; set; }

        public float YMin { get; set; }

        public float XMax { get; set; }

        public float YMax { get; set; }
    }
}

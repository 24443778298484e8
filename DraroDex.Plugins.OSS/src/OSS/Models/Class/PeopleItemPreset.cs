/*
 * Extends FeaturePreset with the data for a people search: a thumbnail, a bounding box and a
 * separate upper-body box, the selected search tab, the object and camera the search came from
 * along with its shot time, and settings for photo similarity and free text.
 */
using System;
using DraroDex.Plugins.OSS.Properties;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class PeopleItemPreset : FeaturePreset
    {
        public string SearchThumbnail { get; set; }
        /// <summary>
        /// Box position and size are held as strings, so any numeric parsing happens in the code
        /// that reads them.
        /// </summary>
        public string CoordinateX { get; set; }
        public string CoordinateY { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        /// <summary>
        /// A second rectangle kept alongside the first, in the same string form.
        /// </summary>
        public string Upperbody1CoordinateX { get; set; }
        public string Upperbody1CoordinateY { get; set; }
        public string Upperbody1Width { get; set; }
        public string Upperbody1Height { get; set; }
        public SelectedTabPeopleSearch SearchType { get; set; }
        public string ObjectID { get; set; }
        /// <summary>
        /// オブジェクト撮影日時
        /// </summary>
        public DateTime ShotDateTime { get; set; }
        /// <summary>
        /// 検索カメラID
        /// </summary>
        public string CameraID { get; set; }
        public bool IsResearchByObjectID { get; set; }
        /// <summary>
        /// 類似度
        /// </summary>
        public string PhotoSimilarity { get; set; }
        /// <summary>
        /// フリーテキスト指定
        /// </summary>
        public string FreeTextMatching { get; set; }
        /// <summary>
        /// フリーテキスト除外
        /// </summary>
        public string FreeTextWithout { get; set; }
        /// <summary>
        /// フリーテキスト類似度
        /// </summary>
        public string FreeTextSimilarity { get; set; }
    }
}

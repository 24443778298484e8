using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    /// <summary>
    /// 警告ログ検索のリクエスト用Bean
    /// </summary>
    public class AlarmSearchRequest : BaseRequest
    {
        #region "JSOＮ属性用"

        /// <summary>
        /// 検索期間(FROM)
        /// </summary>
        [JsonProperty(PropertyName = "date_from")]
        public string DateFrom { get; set; }

        /// <summary>
        /// 検索期間(TO)
        /// </summary>
        [JsonProperty(PropertyName = "date_to")]
        public string DateTo { get; set; }

        /// <summary>
        /// ソート条件
        /// </summary>
        [JsonProperty(PropertyName = "sort")]
        public SortData Sort { get; set; }

        /// <summary>
        /// 顔検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_face")]
        public SectionFaceAlarmRequest SectionFace { get; set; }

        /// <summary>
        /// 人物検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_people")]
        public SectionPeopleAlarmRequest SectionPeople { get; set; }

        /// <summary>
        /// 車両検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_vehicle")]
        public SectionVehicleAlarmRequest SectionVehicle { get; set; }

        /// <summary>
        /// 音声検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_sound")]
        public SectionSoundAlarmRequest SectionSound { get; set; }

        /// <summary>
        /// VMD検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_aivmd")]
        public SectionAIVmdAlarmRequest SectionAIVMD { get; set; }

        /// <summary>
        /// 物体検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_custom")]
        public SectionCustomAlarmRequest SectionCustom { get; set; }

        /// <summary>
        /// 異音検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_anomaly")]
        public SectionAnomalyAlarmRequest SectionAnomaly { get; set; }

        /// <summary>
        /// ナンバープレート登録検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_lpr")]
        public SectionLPRAlarmRequest SectionLPR { get; set; }

        /// <summary>
        /// ジェネシス登録検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_genesis")]
        public SectionOCRAlarmRequest SectionOCR { get; set; }

        /// <summary>
        /// コンテナ登録検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_container")]
        public SectionContainerAlarmRequest SectionContainer { get; set; }

        /// <summary>
        /// 人数検出検索条件
        /// </summary>
        [JsonProperty(PropertyName = "section_peoplecount")]
        public SectionOccupancyAlarmRequest SectionOccupancy { get; set; }
        #endregion

    }
}

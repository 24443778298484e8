/*
 * Describes a query over registered plate entries. result_from and result_count pick the slice of
 * results. The other fields narrow the query by plate number, list id, expiry, country, issuing
 * entity, owner first and last name, group, size code, owner city and owner company, and app_type
 * and get_csvfile are sent alongside them. Every value is a string, counts and dates included, so
 * callers must format numbers and dates themselves.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest
{
    /// <summary>
    /// Unlike AlarmSearchResultRequest, no constructor sets paging defaults, so ResultFrom and
    /// ResultCount stay null until assigned. Whether a null value is sent or left out depends on
    /// the serializer settings in use.
    /// </summary>
    public class GetLicensePlateRequest : BaseRequest
    {
        /// <summary>
        /// 取得開始位置
        /// </summary>
        [JsonProperty(PropertyName = "result_from")]
        public string ResultFrom { get; set; }

        /// <summary>
        /// 取得件数
        /// </summary>
        [JsonProperty(PropertyName = "result_count")]
        public string ResultCount { get; set; }

        /// <summary>
        /// ナンバープレート番号
        /// </summary>
        [JsonProperty(PropertyName = "license_plate_number")]
        public string LicensePlateNumber { get; set; }

        /// <summary>
        /// ナンバープレートリストID
        /// </summary>
        [JsonProperty(PropertyName = "plate_list_id")]
        public string PlateListID { get; set; }

        /// <summary>
        /// 有効期限
        /// </summary>
        [JsonProperty(PropertyName = "expire_date")]
        public string ExpireDate { get; set; }

        /// <summary>
        /// 国
        /// </summary>
        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        /// <summary>
        /// 登録主体
        /// </summary>
        [JsonProperty(PropertyName = "issuing_entity")]
        public string IssuingEntity { get; set; }

        /// <summary>
        /// オーナー名
        /// </summary>
        [JsonProperty(PropertyName = "owner_first_name")]
        public string OwnerFirstName { get; set; }

        /// <summary>
        /// オーナー名  
        /// </summary>
        [JsonProperty(PropertyName = "owner_last_name")]
        public string OwnerLastName { get; set; }

        /// <summary>
        /// グループ名 
        /// </summary>
        [JsonProperty(PropertyName = "group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// サイズ 
        /// </summary>
        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        /// <summary>
        /// 所有している街 
        /// </summary>
        [JsonProperty(PropertyName = "owner_city")]
        public string OwnerCity { get; set; }

        /// <summary>
        /// 所有している会社 
        /// </summary>
        [JsonProperty(PropertyName = "owner_company")]
        public string OwnerCompany { get; set; }

        /// <summary>
        /// アプリ種別
        /// </summary>
        [JsonProperty(PropertyName = "app_type")]
        public string AppType { get; set; }

        /// <summary>
        /// CSVファイル取得種別
        /// </summary>
        [JsonProperty(PropertyName = "get_csvfile")]
        public string GetCSVFile { get; set; }
    }
}

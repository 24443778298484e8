/*
 * Carries plate entry fields: plate number, country, issuing entity, owner first and last name,
 * owner city and company, group name, expiry date, size code, an image and remarks. It also
 * carries delete_type and app_type. CSV files travel under three separate keys, one each for
 * plates, the genesis code list and containers. Every field is a string, and none has a default
 * value.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest
{
    /// <summary>
    /// OCRCodeCSVFile is serialized as genesis_code_csvfile, and ContainerCodeCSVFile as
    /// container_code_csvfile. Renaming a property leaves the JSON unchanged, while editing a
    /// PropertyName changes what is sent.
    /// </summary>
    public class SetLicensePlateRequest : BaseRequest
    {
        /// <summary>
        /// ナンバープレート番号
        /// </summary>
        [JsonProperty(PropertyName = "license_plate_number")]
        public string LicensePlateNumber { get; set; }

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
        /// ステッカー所有者名
        /// </summary>
        [JsonProperty(PropertyName = "owner_first_name")]
        public string OwnerFirstName { get; set; }

        /// <summary>
        /// ステッカー所有者名  
        /// </summary>
        [JsonProperty(PropertyName = "owner_last_name")]
        public string OwnerLastName { get; set; }

        /// <summary>
        /// グループ名 
        /// </summary>
        [JsonProperty(PropertyName = "group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 有効期限 
        /// </summary>
        [JsonProperty(PropertyName = "expire_date")]
        public string ExpireDate { get; set; }

        /// <summary>
        /// 削除指定
        /// </summary>
        [JsonProperty(PropertyName = "delete_type")]
        public string DeleteType { get; set; }

        /// <summary>
        /// 画像
        /// </summary>
        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        /// <summary>
        /// 備考詳細
        /// </summary>
        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }

        /// <summary>
        /// ナンバープレートCSVファイル
        /// </summary>
        [JsonProperty(PropertyName = "license_plate_csvfile")]
        public string LicensePlateCSVFile { get; set; }

        /// <summary>
        /// OCRCodeCSVFile
        /// </summary>
        [JsonProperty(PropertyName = "genesis_code_csvfile")]
        public string OCRCodeCSVFile { get; set; }

        /// <summary>
        /// サイズ
        /// </summary>
        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        /// <summary>
        /// オーナーの都市
        /// </summary>
        [JsonProperty(PropertyName = "owner_city")]
        public string OwnerCity { get; set; }

        /// <summary>
        /// オーナーの会社
        /// </summary>
        [JsonProperty(PropertyName = "owner_company")]
        public string OwnerCompany { get; set; }

        /// <summary>
        /// アプリ種別
        /// </summary>
        [JsonProperty(PropertyName = "app_type")]
        public string AppType { get; set; }

        /// <summary>
        /// QR_Containerファイル
        /// </summary>
        [JsonProperty(PropertyName = "container_code_csvfile")]
        public string ContainerCodeCSVFile { get; set; }
    }
}

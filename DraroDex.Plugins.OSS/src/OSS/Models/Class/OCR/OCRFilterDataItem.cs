/*
 * Filter entry for OCR searches with the same shape as the container filter item: a group id, an
 * item kind, and plate strings and plate ids, both lists starting empty.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.OCR
{
    public class OCRFilterDataItem : FilterDataItem
    {
        public enum OCRItemType
        {
            GroupName = 1,
            OwnerName = 2,
            LicensePlate = 3,
            ExactLicensePlate = 4,
        }
        public int GroupId { get; set; }
        public OCRItemType ItemType { get; set; }
        public List<string> Plates { get; set; } = new List<string>();
        public List<int> PlateIds { get; set; } = new List<int>();

    }

}

/*
 * FilterDataItem extended with a group id, plate strings and plate ids, both lists starting empty
 * rather than null. An ItemType value says which of four LPR filter kinds the item is.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    using System.Collections.Generic;


    public class LPRFilterDataItem : FilterDataItem
    {
        public int GroupId
        {
            get;
            set;
        }

        public List<string> Plates { get; set; } = new List<string>();
        public List<int> PlateIds { get; set; } = new List<int>();

        public LPRItemType ItemType { get; set; }

        public enum LPRItemType
        {
            GroupName = 1,
            OwnerName = 2,
            LicensePlate = 3,
            ExactLicensePlate = 4
        }
    }
}

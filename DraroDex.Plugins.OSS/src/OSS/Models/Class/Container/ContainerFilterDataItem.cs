/*
 * Filter entry for container searches, carrying a group id, the kind of item it filters on, and
 * the plate strings and plate ids it applies to, both lists starting empty.
 */
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerFilterDataItem : FilterDataItem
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

/*
 * A DataItem with a city code, owning country and original name added.
 */
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Models.ContainerMap
{
    public class City : DataItem
    {
        public string CityCode { get; set; }
        public string OwnerConutry { get; set; }
        public string OriginalName { get; set; }
    }
}

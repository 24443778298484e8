/*
 * A DataItem that adds only a country code.
 */
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Models.ContainerMap
{
    public class Country : DataItem
    {
        public string CountryCode { get; set; }
    }
}

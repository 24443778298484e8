/*
 * A DataItem that also records its owning city and country.
 */
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Models.ContainerMap
{
    public class Company : DataItem
    {
        public string OwnerCity { get; set; }
        public string OwnerCountry { get; set; }
    }
}

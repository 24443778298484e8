/*
 * Plain record of a container code with an integer id and the owner's country, city, original city
 * and company, all held as strings.
 */
namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerMapInfor
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string CountryOwner { get; set; }
        public string CityOwner { get; set; }
        public string OriginalCityOwner { get; set; }
        public string CompanyOwner { get; set; }
    }
}

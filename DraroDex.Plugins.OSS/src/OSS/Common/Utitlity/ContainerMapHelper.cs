/*
 * Reads a semicolon-separated container map file into shared static lists of map entries,
 * companies and cities, builds a sorted country list from .NET region data, and answers
 * case-insensitive lookups over these lists. LoadContainerMapInformation fills the lists: it reads
 * the file into dataRead, rebuilds Countries, then walks each line once. The lookup methods only
 * read the lists, so they depend on a load having run first.
 */
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class.Container;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public static class ContainerMapHelper
    {
        public static List<ContainerMapInfor> ListOfContainerMap { get; set; }

        public static List<Country> Countries { get; set; }
        public static List<City> Cities { get; set; }
        public static List<Company> Companies { get; set; }
        /// <summary>
        /// Raw fields of each non-blank file line. It is cleared on every read, so a reload
        /// replaces the old data instead of adding to it.
        /// </summary>
        private static List<string[]> dataRead = new List<string[]>();

        /// <summary>
        /// Field positions within a split line: code, company name, city, country. Each line needs
        /// at least four fields, or the indexing in the load loop throws.
        /// </summary>
        private const int CompanyCd = 0;
        private const int Company = 1;
        private const int City = 2;
        private const int Country = 3;
        /// <summary>
        /// Lowercase region codes to leave out of Countries. Each entry is compared with Equals
        /// against the lowercased two-letter code, so an entry must be lowercase to match.
        /// </summary>
        private static List<string> VaxtorNotSupportCountries { get; set; } = new List<string>();

        /// <summary>
        /// The file is resolved against the current working directory, not the assembly location.
        /// Blank lines are skipped.
        /// </summary>
        private static void ReadContainerMapFile()
        {
            dataRead.Clear();
            foreach (string line in File.ReadLines(Environment.CurrentDirectory + @"\Common\Data\" + @"containers_map.txt"))
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    // Fields are not trimmed here, so surrounding spaces stay in the company name
                    // and country.
                    string[] words = line.Split(';');
                    dataRead.Add(words);
                }
            }

        }

        public static void LoadContainerMapInformation()
        {
            // Countries is rebuilt before the empty check, so it is refreshed even when the file
            // has no data.
            ReadContainerMapFile();
            GetCountries();
            // With no data, the lists are not reassigned and keep whatever they held before.
            if (dataRead.Count == 0)
                return;

            Cities = new List<City>();
            Companies = new List<Company>();
            ListOfContainerMap = new List<ContainerMapInfor>();
            var listCityOutput = new List<string>();
            var listCompanyOutput = new List<string>();
            City cityItem = null;
            Company companyItem = null;
            ContainerMapInfor mapItem = null;
            var count = 1;
            var standardCityName = String.Empty;

            foreach (string[] aLineInFile in dataRead)
            {
                // For example, "  rio DE   janeiro " becomes "Rio De Janeiro".
                standardCityName = MakeStandardCityName(aLineInFile[City].Trim());

                var country = aLineInFile[Country];
                // Any country field containing "hong kong" or "hongkong", in any case, becomes
                // "Hong Kong SAR", and one containing "taiwan" becomes "Taiwan". Other fields are
                // kept untrimmed.
                if (aLineInFile[Country].ToLower().Contains("hong kong") || aLineInFile[Country].ToLower().Contains("hongkong"))
                {
                    country = "Hong Kong SAR";

                }
                else if (aLineInFile[Country].ToLower().Contains("taiwan"))
                {
                    country = "Taiwan";
                }

                // Code drops the last character of the first field, so "ABCU" gives "ABC". An
                // empty first field makes Substring throw. Company.ValueText keeps the full field.
                mapItem = new ContainerMapInfor()
                {
                    Id = count,
                    Code = aLineInFile[CompanyCd].Substring(0, aLineInFile[CompanyCd].Length - 1),
                    CompanyOwner = aLineInFile[Company],
                    CityOwner = standardCityName,
                    OriginalCityOwner = aLineInFile[City],
                    CountryOwner = country
                };

                ListOfContainerMap.Add(mapItem);

                // Companies are deduplicated by exact, case-sensitive name, so the first line with
                // a name sets its code, city and country.
                if (!listCompanyOutput.Contains(aLineInFile[Company]))
                {
                    companyItem = new Company()
                    {
                        DisplayText = aLineInFile[Company],
                        ValueText = aLineInFile[CompanyCd],
                        OwnerCity = standardCityName,
                        OwnerCountry = country
                    };

                    listCompanyOutput.Add(aLineInFile[Company]);
                    Companies.Add(companyItem);
                }

                // Cities are deduplicated by the normalized name, so the first line for a city
                // sets its country and OriginalName.
                if (!listCityOutput.Contains(standardCityName))
                {
                    cityItem = new City()
                    {
                        DisplayText = standardCityName,
                        ValueText = standardCityName,
                        OwnerConutry = country.Trim(),
                        OriginalName = aLineInFile[City].Trim()
                    };


                    listCityOutput.Add(standardCityName);
                    Cities.Add(cityItem);
                }
            }

            if (Cities.Count > 0)
            {
                // A blank or all-space city field normalizes to an empty name, and that entry is
                // dropped here.
                Cities = Cities.Where(x => !string.IsNullOrEmpty(x.DisplayText)).ToList();
            }
        }

        /// <summary>
        /// Matches the country text taken from the file after the Hong Kong and Taiwan rewrite, not
        /// the names in Countries. A null or empty name gives an empty list.
        /// </summary>
        public static List<City> GetCitiesByCountryName(string countryName)
        {
            var retList = new List<City>();
            if (!String.IsNullOrEmpty(countryName))
                retList = Cities.Where(x => !string.IsNullOrEmpty(x.OwnerConutry) && String.Equals(x.OwnerConutry.ToLower(), countryName.ToLower())).ToList();

            return retList;
        }

        /// <summary>
        /// Only a null or empty name returns a new blank Country. A name with no match returns null
        /// from FirstOrDefault.
        /// </summary>
        public static Country GetCountryByName(string countryName)
        {
            var retEl = new Country();
            if (!String.IsNullOrEmpty(countryName))
                retEl = Countries.FirstOrDefault(x => !String.IsNullOrEmpty(x.DisplayText) && String.Equals(x.DisplayText.ToLower(), countryName.ToLower()));

            return retEl;
        }

        /// <summary>
        /// Codes are the two-letter region codes plus "ADR". As with the name lookup, an unknown
        /// code gives null and an empty one gives a blank Country.
        /// </summary>
        public static Country GetCountryByCode(string countryCode)
        {
            var retEl = new Country();
            if (!String.IsNullOrEmpty(countryCode))
                retEl = Countries.FirstOrDefault(x => !String.IsNullOrEmpty(x.ValueText) && String.Equals(x.ValueText.ToLower(), countryCode.ToLower()));

            return retEl;
        }

        public static City GetCityByName(string cityName)
        {
            var retEl = new City();
            if (!String.IsNullOrEmpty(cityName))
                retEl = Cities.FirstOrDefault(x => !String.IsNullOrEmpty(x.DisplayText) && String.Equals(x.DisplayText.ToLower(), cityName.ToLower()));

            return retEl;
        }

        /// <summary>
        /// Both sides are trimmed and lowercased. OwnerCity is the normalized city name, so "new
        /// york" matches "New York".
        /// </summary>
        public static List<Company> GetCompaniesByCityName(string cityName)
        {
            var retList = new List<Company>();
            if (!String.IsNullOrEmpty(cityName))
                retList = Companies.Where(x => String.Equals(x.OwnerCity.ToLower().Trim(), cityName.ToLower().Trim())).ToList();

            return retList;
        }

        public static Company GetCompanyByName(string companyName)
        {
            var retEl = new Company();
            if (!String.IsNullOrEmpty(companyName))
                retEl = Companies.FirstOrDefault(x => !String.IsNullOrEmpty(x.DisplayText) && String.Equals(x.DisplayText.ToLower(), companyName.ToLower()));

            return retEl;
        }

        /// <summary>
        /// Splits on single spaces and skips empty pieces, so runs of spaces collapse to one. Each
        /// word gets an uppercase first letter and lowercase rest in the current culture. Tabs are
        /// not split on.
        /// </summary>
        public static string MakeStandardCityName(string cityName)
        {
            string retStr = string.Empty;
            cityName = cityName.Trim();
            var cities = cityName.Split(' ');
            for (int i = 0; i < cities.Length; ++i)
            {
                if (String.IsNullOrEmpty(cities[i].Trim()))
                    continue;

                var firstChar = cities[i].Substring(0, 1);
                var otherChar = cities[i].Substring(1);
                cities[i] = firstChar.ToUpper() + otherChar.ToLower();
                retStr += cities[i] + " ";
            }

            return retStr.Trim();
        }

        /// <summary>
        /// Builds one RegionInfo per specific culture, keyed by its two-letter code, so cultures
        /// sharing a region collapse to the last one seen. Cultures whose name RegionInfo rejects
        /// are skipped.
        /// </summary>
        public static void GetCountries()
        {
            var regions = new Dictionary<string, RegionInfo>();
            var cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            foreach (var culture in cultures)
            {
                try
                {
                    RegionInfo region = new RegionInfo(culture.Name);
                    regions[region.TwoLetterISORegionName] = region;

                }
                catch (CultureNotFoundException)
                {

                }
            }

            // Keeps two-letter codes that are not excluded, uses the code as value and code and
            // the English name as display text, and sorts by display text.
            var sortedRegions =
                new List<Country>(
                    regions.Where(
                        c =>
                            !string.IsNullOrEmpty(c.Value.TwoLetterISORegionName) && c.Value.TwoLetterISORegionName.Length == 2 &&
                            !VaxtorNotSupportCountries.Any(x =>
                            {
                                return x.Equals(c.Value.TwoLetterISORegionName.ToLower());
                            })).ToList()
                        .Select(c => new Country
                        {
                            ValueText = c.Value.TwoLetterISORegionName,
                            DisplayText = c.Value.EnglishName,
                            CountryCode = c.Value.TwoLetterISORegionName
                        }).OrderBy(p => p.DisplayText)
                    );

            // The "ADR" entry always comes first, ahead of the sorted regions.
            Countries = new List<Country>
                        {
                            new Country { CountryCode = "ADR", DisplayText = "ADR", ValueText = "ADR"}
                        };

            Countries.AddRange(sortedRegions);
        }

        public static ObservableCollection<Country> GetCountriesExceptADR()
        {
            // Drops entries whose trimmed, lowercased display text is "adr" and returns them in a
            // new collection, so changing it leaves Countries as it is.
            return new ObservableCollection<Country>(Countries.Where(x => x.DisplayText.Trim().ToLower() != "adr").ToList());
        }
    }
}

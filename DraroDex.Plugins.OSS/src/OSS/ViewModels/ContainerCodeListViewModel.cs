using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using System.Collections.Generic;
using System.Linq;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The registered container-code list of an AI server: the OCR code list on the same routes,
    /// with the container app type, plus the size code and the owner's country, city and company.
    /// </summary>
    public class ContainerCodeListViewModel : OCRCodeListViewModel
    {
        private bool _IsContainerListScreen = true;

        protected override SystemType CodeAppType => SystemType.Container;

        public ContainerCodeListViewModel(List<string> serverList) : base(serverList)
        {
            RegistrationPlateTitle = Resources.ContainerCodeTitle;
        }

        /// <summary>The container code being edited; the same item the base list edits.</summary>
        public LicensePlateItem ContainerCodeItemSelected
        {
            get { return OCRCodeItemSelected; }
            set
            {
                OCRCodeItemSelected = value;
                OnPropertyChanged("ContainerCodeItemSelected");
            }
        }

        public bool IsContainerListScreen
        {
            get { return _IsContainerListScreen; }
            set
            {
                _IsContainerListScreen = value;
                OnPropertyChanged("IsContainerListScreen");
            }
        }

        /// <summary>A CSV import goes in container_code_csvfile; a single code adds its size and owner.</summary>
        protected override SetLicensePlateRequest CreateBodyContentRequest(LicensePlateItem item, string csvFile = null)
        {
            if (!string.IsNullOrEmpty(csvFile))
            {
                return new SetLicensePlateRequest { ContainerCodeCSVFile = csvFile };
            }
            var request = base.CreateBodyContentRequest(item, csvFile);
            if (request != null)
            {
                request.SizeCode = item.SizeCode;
                request.OwnerCity = item.OwnerCity;
                request.OwnerCompany = item.OwnerCompany;
                // The owner country is chosen by name; the server takes its code.
                var country = string.IsNullOrEmpty(item.CountryName) ? null
                    : ContainerMapHelper.GetCountriesExceptADR().FirstOrDefault(x => x.DisplayText == item.CountryName);
                request.Country = country != null ? country.CountryCode : item.OwnerCountry;
            }
            return request;
        }
    }
}

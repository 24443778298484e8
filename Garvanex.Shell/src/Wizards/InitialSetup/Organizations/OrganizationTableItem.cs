/*
 * Grid row wrapping a central-server Organization, exposing it through both the generic and
 * non-generic ICsObjectRow, and holding an IsNew flag that the editor view model reads.
 */
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Views.Grids;
using Organization = CentralServer.Organization;
using ICSObject = CentralServer.ICSObject;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    public partial class OrganizationTableItem : ValidatableGridItem, ICsObjectRow<Organization>, IResourceTableItem
    {
        private readonly Organization _organization;

        public OrganizationTableItem(Organization organization) : base(null)
        {
            _organization = organization;
        }

        public bool IsNew { get; set; }

        public Organization Organization
        {
            get { return _organization; }
        }

        Organization ICsObjectRow<Organization>.CsObject
        {
            get { return _organization; }
        }

        ICSObject ICsObjectRow.CsObject
        {
            get { return _organization; }
        }

        public ImageType ImageType
        {
            get { return ImageType.Organization; }
        }

        public string Title
        {
            get { return _organization.Title; }
            [UsedImplicitly]
            set { SetProperty(() => _organization.Title, v => _organization.Title = v, value); }
        }
    }
}

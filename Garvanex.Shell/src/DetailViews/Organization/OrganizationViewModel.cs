/*
 * Supplies Organization items from the configuration database, and builds each new one with a
 * factory-issued id under the session's current organization.
 */
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Organization
{
	public class OrganizationViewModel : ResourceViewModel<CentralServer.Organization>
	{
		public OrganizationViewModel()
			: base(DatabaseType.Configuration)
		{
			// Registers the Details page, matching the Details ViewInfo that OrganizationView
			// adds.
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
		}

		protected override CentralServer.Organization GetNewItem()
		{
			var organization = new CentralServer.Organization();
			organization.Id = Globals.CurrentSession.ObjectFactory.GetNextId();
			organization.OrganizationId = Globals.CurrentSession.CurrentOrganizationId;
			return organization;
		}
	}
}

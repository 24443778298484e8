using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.ExternalServices
{
    /// <summary>
    ///     A row of the external services table: a service or a group of services.
    /// </summary>
    public class ExternalServicesTableItem : ResourceTableItem
    {
        public ExternalServicesTableItem(IResource resource)
            : base(resource)
        {
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Resources page of a user or group: the permissions it holds as recipient on other
    /// resources. Keyed by resource id.
    /// </summary>
    public class UserResourcesViewModel : PermissionsViewModel
    {
        public UserResourcesViewModel() : base(x => x.ResourceId)
        {
        }

        protected override IEnumerable<IResource> GetResources()
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                .Where(x => x.Id != Resource.Id && GetVerbs(x).Any())
                .OrderBy(x => x.Title)
                .Cast<IResource>();
        }

        protected override PermissionBinding CreateBinding(IResource other, UserPermissions verb)
        {
            return new PermissionBinding(Resource.Id, other.Id, verb);
        }

        protected override IEnumerable<UserPermissions> GetVerbs(IResource other)
        {
            return GetVerbs(Resource.Type, other.Type);
        }
    }
}

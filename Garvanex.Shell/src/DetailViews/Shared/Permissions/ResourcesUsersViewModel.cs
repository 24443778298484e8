/*
 * Fills PermissionsViewModel for one edited resource. The other ends offered are every cached
 * resource except the edited one that can hold at least one verb on it, ordered by title. Each
 * binding runs from the other end to the edited resource, and permissions are keyed by recipient
 * id through the base constructor's selector.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Permissions page of a resource: the users and groups holding permissions on it. Keyed by
    /// recipient id.
    /// </summary>
    public class ResourcesUsersViewModel : PermissionsViewModel
    {
        public ResourcesUsersViewModel() : base(x => x.RecipientId)
        {
        }

        protected override IEnumerable<IResource> GetResources()
        {
            // The edited resource and every resource with no verbs available are dropped, so
            // neither list offers a row with nothing to tick.
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                .Where(x => x.Id != Resource.Id && GetVerbs(x).Any())
                .OrderBy(x => x.Title)
                .Cast<IResource>();
        }

        protected override PermissionBinding CreateBinding(IResource other, UserPermissions verb)
        {
            // The other end's id goes first and the edited resource's id second, paired with the
            // ticked verb.
            return new PermissionBinding(other.Id, Resource.Id, verb);
        }

        protected override IEnumerable<UserPermissions> GetVerbs(IResource other)
        {
            // Verbs are looked up by the pair of types, the other end's type first, so every
            // resource of one type offers the same verbs.
            return GetVerbs(other.Type, Resource.Type);
        }
    }
}

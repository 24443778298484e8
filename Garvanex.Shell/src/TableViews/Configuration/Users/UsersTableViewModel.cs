/*
 * Row type and table model for users and user groups. A row wraps either kind, and its Status
 * comes from the user's Enabled flag. The model registers a create action for users and for
 * groups, plus copy, edit and delete. It loads both types in one request, with groups placed
 * before users.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.TableViews.Configuration.Users
{
    /// <summary>
    ///     A row of the users table: a user or a user group.
    /// </summary>
    public class UsersTableItem : ResourceTableItem
    {
        public UsersTableItem(CentralServer.User user)
            : base(user)
        {
        }

        public UsersTableItem(UserGroup group)
            : base(group)
        {
        }

        /// <summary>
        ///     Whether a user may log in; a group has no status.
        /// </summary>
        public UserStatus Status => Resource is CentralServer.User user ? user.Enabled ? UserStatus.Enabled : UserStatus.Disabled : UserStatus.Unknown;
    }

    [Id("{09F5A342-246A-41E0-AA41-0090E200CC63}")]
    public class UsersTableViewModel : ConfigurationResourceTableViewModel<UsersTableItem>
    {
        public UsersTableViewModel()
        {
            // Only user creation carries the UserCreation permission restriction; the group create
            // action below has none.
            AddCreateAction<CentralServer.User>(CSObjectTypes.User, true).Restrictions.Add(new UserPermissionsRestriction(AdminPermissions.UserCreation));
            AddCreateAction<UserGroup>(CSObjectTypes.UserGroup, false);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.User, CSObjectTypes.UserGroup }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            var result = data.GetReadOnlyEntityMap<UserGroup>().Select(x => new UsersTableItem(x.Value)).ToList();
            // Users are appended after all groups, so rows arrive with groups first before any
            // grid sorting.
            result.AddRange(data.GetReadOnlyEntityMap<CentralServer.User>().Select(x => new UsersTableItem(x.Value)));
            return new GetDataResponse(result);
        }
    }
}

/*
 * Builds the check entries for resource permissions and turns a group's checked entries into
 * Permission objects, one per resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// What each group may do with the server's resources: an entry per resource and verb the server model allows
    /// a group on that kind of resource; the checked ones become the group's permissions.
    /// </summary>
    [View(typeof(WizardCheckListPageView))]
    public class UserGroupResourcesPageViewModel : UserGroupCheckListPageViewModel
    {
        public UserGroupResourcesPageViewModel(UserGroupWizardViewModel wizard) : base(wizard)
        {
        }

        protected override IEnumerable<WizardCheckItem> GetEntries()
        {
            // Resources are sorted by title, ignoring case. Under each resource come the distinct
            // permissions of the verbs a user group may use on that resource type, in ascending
            // order. Each key is a (resource id, permission) pair.
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                .OrderBy(x => x.Title, StringComparer.CurrentCultureIgnoreCase)
                .SelectMany(resource => ServerModelHelpers.GetVerbs(ResourceType.UserGroup, resource.Type)
                    .Select(x => x.Permission).Distinct().OrderBy(x => x)
                    .Select(verb => new WizardCheckItem(Tuple.Create(resource.Id, verb), string.Format(Resources.UserGroupResourcesPageViewModel_Entry_Format, resource.Title, verb))));
        }

        protected override IEnumerable<ICSObject> CreateObjects(UserGroup group, IReadOnlyCollection<object> keys)
        {
            // Keys are grouped by resource and their flags combined with OR: checked (5, A), (5,
            // B) and (7, A) give resource 5 with A|B and resource 7 with A. The Select is lazy, so
            // ids are taken each time the result is enumerated.
            return keys.Cast<Tuple<int, UserPermissions>>()
                .GroupBy(x => x.Item1)
                .Select(x =>
                {
                    var permission = new Permission
                    {
                        Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                        RecipientId = group.Id,
                        ResourceId = x.Key,
                    };
                    foreach (var key in x)
                    {
                        permission.Permissions |= key.Item2;
                    }

                    return permission;
                });
        }
    }
}

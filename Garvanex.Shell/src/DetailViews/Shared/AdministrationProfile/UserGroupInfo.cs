using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// A group as the administration profile page sees it: the relations to the groups it belongs
    /// to and the permissions its own profile sets.
    /// </summary>
    public class UserGroupInfo
    {
        public UserGroupInfo(Resource group, IEnumerable<Relation> relations, UserProfile profile)
        {
            Group = group;
            Parents = new SortedSet<Relation>(RelationComparer.Default);
            if (relations != null)
            {
                foreach (var relation in relations)
                {
                    // Only relations whose child is this group name the groups it belongs to.
                    if (relation.ChildId == group.Id)
                        Parents.Add(relation);
                }
            }

            // A group without a profile grants nothing.
            Permissions = profile == null
                ? new List<Enum>()
                : profile.AdminPermissions.Cast<Enum>().Concat(profile.GlobalPermissions.Cast<Enum>()).Distinct().ToList();
        }

        public Resource Group { get; }

        public ISet<Relation> Parents { get; }

        public IList<Enum> Permissions { get; }
    }
}

/*
 * Offers one check entry per AdminPermissions value, captioned with its display name. It turns a
 * group's checked values into at most one UserProfile for that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// The administration rights of each group: the checked ones are set by the group's administration profile.
    /// </summary>
    [View(typeof(WizardCheckListPageView))]
    public class UserGroupAdminPermissionsPageViewModel : UserGroupCheckListPageViewModel
    {
        public UserGroupAdminPermissionsPageViewModel(UserGroupWizardViewModel wizard) : base(wizard)
        {
        }

        protected override IEnumerable<WizardCheckItem> GetEntries()
        {
            return Enum.GetValues(typeof(AdminPermissions)).Cast<AdminPermissions>()
                .Select(x => new WizardCheckItem(x, x.GetEnumDisplayName()));
        }

        protected override IEnumerable<ICSObject> CreateObjects(UserGroup group, IReadOnlyCollection<object> keys)
        {
            // With no rights checked, no profile is created.
            if (keys.Count == 0)
            {
                yield break;
            }

            // Runs only when the sequence is enumerated, so each enumeration takes a new id. The
            // rights are stored in ascending order of their values, whatever order they were
            // checked in.
            yield return new UserProfile
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                ResourceId = group.Id,
                AdminPermissions = keys.Cast<AdminPermissions>().OrderBy(x => x).ToList(),
            };
        }
    }
}

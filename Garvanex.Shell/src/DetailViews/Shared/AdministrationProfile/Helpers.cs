using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// Helpers of the pages that edit a resource's user profile.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The user profile the pages of one dialog share: the one a page already put into the
        /// parent's objects, else the stored one from the response, else a new one. The profile is
        /// kept in the parent's objects, so every page edits and saves the same instance.
        /// </summary>
        public static UserProfile GetOrCreateUserProfile(ICSObject resource, ObjectResult response, IGarvanexObjectViewModel parentViewModel)
        {
            var profile = parentViewModel.Objects.OfType<UserProfile>().FirstOrDefault(x => x.ResourceId == resource.Id);
            if (profile != null)
            {
                return profile;
            }

            profile = response?.GetCsObjects<UserProfile>().FirstOrDefault(x => x.ResourceId == resource.Id);
            if (profile == null)
            {
                profile = new UserProfile
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ResourceId = resource.Id
                };
            }

            parentViewModel.Objects.Add(profile);
            return profile;
        }
    }
}

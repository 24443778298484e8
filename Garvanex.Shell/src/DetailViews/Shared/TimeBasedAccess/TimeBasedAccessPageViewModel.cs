using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Shared.TimeBasedAccess
{
    /// <summary>
    /// Time-based access page of a user or user group: the user calendar on whose days access is
    /// allowed (0 = no limit). The value lives in the resource's user profile, which the
    /// administration profile page edits as well.
    /// </summary>
    public class TimeBasedAccessPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private int _accessCalendarId;

        /// <summary>
        /// "No limit" followed by the user calendars.
        /// </summary>
        public IList<ILookupEntry> Calendars
        {
            get
            {
                var entries = new List<ILookupEntry> { new LookupEntry<int>(0, Resources.TimeBasedAccessPageViewModel_NoLimit) };
                entries.AddRange(Globals.CurrentSession.DataReader.GetCache<CentralServer.UserCalendar>().Values
                    .OrderBy(x => x.Title)
                    .Select(x => new LookupEntry<int>(x.Id, x.Title)));
                return entries;
            }
        }

        [TrackChanges]
        public int AccessCalendarId
        {
            get => _accessCalendarId;
            set => SetField2(ref _accessCalendarId, value);
        }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            request.RequestObjectType(CSObjectTypes.UserProfile);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var profile = AdministrationProfile.Helpers.GetOrCreateUserProfile(resource, response, ParentViewModel);
            AccessCalendarId = profile.AccessCalendarId;
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var profile = (UserProfile)ParentViewModel.Objects.Single(x => x.ObjectType == CSObjectTypes.UserProfile);
            // The profile is added to the request only once, even when other pages have added it
            // already.
            if (request.UpdateRequestObjects.FirstOrDefault(x => x.CSObject == profile) == null)
            {
                request.UpdateRequestObjects.Add(profile.ToUpdateRequestObject());
            }

            profile.AccessCalendarId = AccessCalendarId;
        }
    }
}

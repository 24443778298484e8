using System;
using System.Collections.Generic;

namespace CentralServer
{
    public partial class OnvifServerChannel
    {
        /// <summary>
        /// The device channel the ONVIF server publishes through this entry.
        /// </summary>
        public int ChannelId { get; set; }
    }

    public partial class UserCalendar
    {
        /// <summary>
        /// The dates (days, no time of day) the calendar holds.
        /// </summary>
        public List<DateTime> Days { get; set; } = new List<DateTime>();
    }

    public partial class UserProfile
    {
        /// <summary>
        /// The user calendar whose days the user or group may log in on; 0 puts no time limit on
        /// access.
        /// </summary>
        public int AccessCalendarId { get; set; }
    }
}

namespace CentralServer
{
    public partial class Permission
    {
        /// <summary>
        /// In an update: the verbs granted by this change, on top of what the recipient already
        /// holds on the resource.
        /// </summary>
        public UserPermissions AddedPermissions { get; set; }

        /// <summary>
        /// In an update: the verbs taken away by this change.
        /// </summary>
        public UserPermissions RemovedPermissions { get; set; }

        /// <summary>
        /// Marks a verb as granted by this change.
        /// </summary>
        public void SetAddedFlag(UserPermissions permission)
        {
            AddedPermissions |= permission;
            RemovedPermissions &= ~permission;
        }

        /// <summary>
        /// Marks a verb as taken away by this change.
        /// </summary>
        public void SetRemovedFlag(UserPermissions permission)
        {
            RemovedPermissions |= permission;
            AddedPermissions &= ~permission;
        }

        /// <summary>
        /// The single verbs held (each flag set in <see cref="Permissions"/>).
        /// </summary>
        public System.Collections.Generic.IEnumerable<UserPermissions> GetUserPermissions()
        {
            foreach (UserPermissions value in Enum.GetValues(typeof(UserPermissions)))
            {
                if (value != UserPermissions.None && (Permissions & value) == value)
                {
                    yield return value;
                }
            }
        }
    }
}

namespace CentralServer
{
    /// <summary>
    /// Rights of a user beyond administration, set in its user profile.
    /// </summary>
    public enum GlobalUserPermissions
    {
        /// <summary>
        /// Sees the sessions of other users.
        /// </summary>
        SessionVisibility = 0,
    }

    public partial class UserProfile
    {
        /// <summary>
        /// The administration rights the profile sets.
        /// </summary>
        public List<AdminPermissions> AdminPermissions { get; set; } = new List<AdminPermissions>();

        /// <summary>
        /// The global rights the profile sets.
        /// </summary>
        public List<GlobalUserPermissions> GlobalPermissions { get; set; } = new List<GlobalUserPermissions>();
    }
}

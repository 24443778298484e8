using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Encapsulates user permission on given resource.
    /// </summary>
    public class UserPermission
    {
        /// <summary>
        /// All fields are read-only and set once in the constructor, so an instance cannot change
        /// after creation.
        /// </summary>
        private readonly int _recipientId;
        private readonly int _resourceId;
        /// <summary>
        /// The access type granted to the recipient on the resource.
        /// </summary>
        private readonly UserPermissions _verb;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserPermission"/> class.
        /// </summary>
        /// <param name="recipientId">The resource identifier representing recipient of the permission.</param>
        /// <param name="resourceId">The resource identifier.</param>
        /// <param name="verb">Verb representing access type.</param>
        public UserPermission(int recipientId, int resourceId, UserPermissions verb)
        {
            _recipientId = recipientId;
            _resourceId = resourceId;
            _verb = verb;
        }

        /// <summary>
        /// Gets the recipient id.
        /// </summary>
        /// <value>
        /// The recipient.
        /// </value>
        public int RecipientId
        {
            get { return _recipientId; }
        }

        /// <summary>
        /// Gets the resource id.
        /// </summary>
        /// <value>
        /// The resource id.
        /// </value>
        public int ResourceId
        {
            get { return _resourceId; }
        }

        /// <summary>
        /// Gets the verb.
        /// </summary>
        /// <value>
        /// The verb.
        /// </value>
        public UserPermissions Verb
        {
            get { return _verb; }
        }
    }
}

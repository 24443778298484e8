/*
 * Migrates a user whose merge target is found by title, and exposes the source user's full name as
 * a read-only property. Exactly one action is chosen, depending on whether a target was found.
 */
using System.Collections.Generic;

using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class UserMigration : ResourceMigration<User>
    {
        #region Constructors and Destructors

        public UserMigration(User source)
            : base(source)
        {
        }

        #endregion

        #region Public Properties

        public string SourceFullName
        {
            get
            {
                return this.Source.FullName;
            }
        }

        #endregion

        #region Methods

        protected override ICSObject GetMergeTarget()
        {
            return this.GetMergeTargetByTitle();
        }

        /// <summary>
        /// Returns a single-element array: a non-null target yields Merge, and null yields Add, so
        /// a user without a match is added.
        /// </summary>
        protected override IList<MigrationAction> GetMigrationActions(ICSObject mergeTarget)
        {
            if (mergeTarget != null)
            {
                return new[] { MigrationAction.Merge };
            }

            return new[] { MigrationAction.Add };
        }

        #endregion
    }
}

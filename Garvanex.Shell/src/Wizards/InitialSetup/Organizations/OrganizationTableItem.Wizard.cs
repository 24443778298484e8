using CentralServer;
using Garvanex.Data.Local;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    /// <summary>
    /// The table row members of an organization the wizard lists: the wizard's organizations are not kept in
    /// folders; whether one was created or changed in this session the session tells, as for the other tables.
    /// </summary>
    public partial class OrganizationTableItem
    {
        /// <summary>
        /// The row of an organization of the wizard's data set.
        /// </summary>
        public OrganizationTableItem(ICsObjectRow<Organization> row) : this(row.CsObject)
        {
        }

        public int Id => _organization.Id;

        public ICSObject CsObject => _organization;

        public object DataObject => _organization;

        public IResource Resource => _organization;

        public int? FolderId => null;

        public bool IsCreated => Globals.CurrentSession.GetObjectRecordState(_organization).HasFlag(Garvanex.Data.RecordState.IsCreated);

        public bool IsUpdated => Globals.CurrentSession.GetObjectRecordState(_organization).HasFlag(Garvanex.Data.RecordState.IsUpdated);

        public bool IsVisible { get; set; } = true;

        public TableItemStatus Status => TableItemStatus.None;
    }
}

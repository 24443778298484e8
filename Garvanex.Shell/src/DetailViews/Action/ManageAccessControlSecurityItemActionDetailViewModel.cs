using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// An action on a security item (partition, zone or output) of an access control system; the
    /// item is the action's target. The client edits no parameters of these actions.
    /// </summary>
    public abstract class ManageAccessControlSecurityItemActionDetailViewModel : DefaultActionDetailViewModel
    {
        protected ManageAccessControlSecurityItemActionDetailViewModel(ActionTypes actionType)
            : base(actionType)
        {
        }

        public class ManageAccessControlPartitionActionDetailViewModel : ManageAccessControlSecurityItemActionDetailViewModel
        {
            public ManageAccessControlPartitionActionDetailViewModel() : base(ActionTypes.ManageAccessControlPartition) { }
        }

        public class ManageAccessControlZoneActionDetailViewModel : ManageAccessControlSecurityItemActionDetailViewModel
        {
            public ManageAccessControlZoneActionDetailViewModel() : base(ActionTypes.ManageAccessControlZone) { }
        }

        public class ManageAccessControlOutputActionDetailViewModel : ManageAccessControlSecurityItemActionDetailViewModel
        {
            public ManageAccessControlOutputActionDetailViewModel() : base(ActionTypes.ManageAccessControlOutput) { }
        }
    }
}

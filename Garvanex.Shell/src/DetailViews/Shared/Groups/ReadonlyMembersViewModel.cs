using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Groups
{
    /// <summary>
    /// Members page of a group whose members come from outside (a directory group): it lists
    /// them and edits nothing.
    /// </summary>
    public class ReadonlyMembersViewModel : MembersViewModel
    {
        public ReadonlyMembersViewModel(CSObjectTypes csObjectType) : base(csObjectType)
        {
        }

        protected override bool IsReadOnly => true;
    }
}

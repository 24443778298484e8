using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Selectors
{
    /// <summary>
    /// A row of the access control items selector: an item of the system (<see cref="Resource"/>), or
    /// a virtual row that groups the items of one kind under it. Id and ParentId make the tree.
    /// </summary>
    public class AccessControlTreeGridItem : ViewModel
    {
        private CheckState _checkState;

        public AccessControlTreeGridItem(string id, string parentId, string title, IResource resource)
        {
            Id = id;
            ParentId = parentId;
            Title = title;
            Resource = resource;
        }

        public string Id { get; }

        public string ParentId { get; }

        public string Title { get; }

        public IResource Resource { get; }

        /// <summary>
        /// A group row stands for no item of the system.
        /// </summary>
        public bool IsVirtual => Resource == null;

        public bool IsSelectable { get; set; } = true;

        public CheckState CheckState
        {
            get => _checkState;
            set => SetProperty(ref _checkState, value);
        }

        public override string ToString()
        {
            return Title;
        }
    }
}

using System;
using System.Linq;
using Garvanex.Data;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.Opc
{
    /// <summary>
    /// Picks a variable from the namespace of the OPC server behind an OPC client configuration,
    /// browsed through that configuration's recording server. Accepting a branch opens it (its
    /// children are listed below it); only a variable that the page can use is accepted.
    /// </summary>
    public class OpcClientVariableSelectorViewModel : GridSelectorViewModelBase<OpcTableItem>
    {
        private readonly GarvanexConnection _connection;
        private readonly int _opcClientConfigId;
        private readonly Func<OpcTableItem, bool> _isValid;

        public OpcClientVariableSelectorViewModel(GarvanexConnection connection, int opcClientConfigId, Func<OpcTableItem, bool> isValid)
        {
            _connection = connection;
            _opcClientConfigId = opcClientConfigId;
            _isValid = isValid;
        }

        /// <summary>
        /// The browsed nodes; <see cref="GridSelectorViewModelBase{T}.Current"/> is the chosen one.
        /// </summary>
        public OpcClientVariableSelectorViewModel OpcItemTable => this;

        /// <summary>
        /// Lists the children of a node below it (of the root when <paramref name="parent"/> is null).
        /// </summary>
        public void GetChildNodes(OpcTableItem parent = null)
        {
            var children = _connection.DataManager.Do(x => x.BrowseOpcClient(_opcClientConfigId, parent?.OpcItemNode.ItemId));
            var index = parent == null ? Items.Count : Items.IndexOf(parent) + 1;
            foreach (var child in children.Select(x => new OpcTableItem(x, parent == null ? 0 : parent.Depth + 1)))
                Items.Insert(index++, child);
            if (parent != null)
                parent.IsExpanded = true;
        }

        public override void ExecuteOkCommand()
        {
            if (Current.OpcItemNode.HasChildren)
            {
                if (!Current.IsExpanded)
                    GetChildNodes(Current);
                return;
            }
            base.ExecuteOkCommand();
        }

        protected override bool CanExecuteOkCommand()
        {
            return Current != null && (Current.OpcItemNode.HasChildren ? !Current.IsExpanded : _isValid(Current));
        }
    }
}

using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Opc
{
    /// <summary>
    /// One node of an OPC server's namespace in the variable selector: a branch or a variable,
    /// indented by its depth.
    /// </summary>
    public class OpcTableItem
    {
        public OpcTableItem(OpcItemInfo item, int depth)
        {
            OpcItemNode = item;
            Depth = depth;
        }

        /// <summary>
        /// The node as the server reports it.
        /// </summary>
        public OpcItemInfo OpcItemNode { get; }

        /// <summary>
        /// The variable's properties (data type and access rights); the same answer as the node.
        /// </summary>
        public OpcItemInfo OpcItemProperties => OpcItemNode;

        public int Depth { get; }

        public bool IsExpanded { get; set; }

        public string Title => new string(' ', Depth * 4) + (OpcItemNode.Name ?? OpcItemNode.ItemId);

        /// <summary>
        /// The value type of a variable; null for a branch.
        /// </summary>
        public VariableValueTypes? DataType => OpcItemNode.HasChildren ? (VariableValueTypes?)null : OpcItemNode.DataType.OpcTypeToVmsType();

        /// <summary>
        /// What a client may do with a variable; null for a branch.
        /// </summary>
        public OpcItemAccessRightsFlags? AccessRights => OpcItemNode.HasChildren ? (OpcItemAccessRightsFlags?)null : OpcItemNode.AccessRights;
    }
}

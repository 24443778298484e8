/*
 * Lays out the OPC variable selector's grid as two columns, title and value type, over the browsed
 * OpcTableItem nodes.
 */
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.Opc
{
    /// <summary>
    /// The OPC variable selector: the browsed nodes with their value types.
    /// </summary>
    public class OpcClientEventVariableSelectorView : GridSelectorViewBase<OpcTableItem>
    {
        public OpcClientEventVariableSelectorView()
        {
            // A branch has a null DataType, so its type cell is left empty, and its title already
            // carries four spaces of indentation per depth level.
            GridViewBinder
                .AddColumn(c => c.NewTextColumn<OpcTableItem, string>(Resources.TitleColumn_Caption, 300, x => x.Title))
                .AddColumn(c => c.NewTextColumn<OpcTableItem, string>(Resources.Column_Type, 120, x => x.DataType.HasValue ? x.DataType.Value.ToString() : string.Empty));
        }
    }
}

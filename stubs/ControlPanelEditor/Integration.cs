// Stand-in for the control-panel editor's integration types: the panel data the client loads into the editor and
// reads back, and the client services (item and icon pickers, item values, confirmations) the editor calls.
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ControlPanels.Managed;

namespace ControlPanelEditorIntegration.Data
{
    /// <summary>
    /// A panel as the editor holds it: its layout (JSON) and its items in display order.
    /// </summary>
    public class ControlPanelData
    {
        public string Json { get; set; }

        public ControlPanelItemData[] Items { get; set; } = new ControlPanelItemData[0];
    }

    /// <summary>
    /// One item placed on a panel; <see cref="Id"/> is the server object's id, 0 for an item not saved yet.
    /// </summary>
    public class ControlPanelItemData
    {
        public int Id { get; set; }

        public int Index { get; set; }

        public int ResourceId { get; set; }

        public int ItemId { get; set; }

        public ItemType Type { get; set; }

        public byte[] Icon { get; set; }

        public string Title { get; set; }
    }
}

namespace ControlPanelEditorIntegration.Interface
{
    /// <summary>
    /// What the editor asks of the program that hosts it.
    /// </summary>
    public interface IExternalApp
    {
        bool OpenSelectIconDialog(ref string icon);

        ControlPanelItem SelectControlPanelItem(string id = null);

        ControlPanelItem[] SelectControlPanelItems();

        ControlPanelItem SelectControlPanelItem((ItemType Type, ItemValueClass Class)[] itemsTypes, string id = null);

        ControlPanelItem[] SelectControlPanelItems((ItemType Type, ItemValueClass Class)[] itemsTypes);

        Bitmap LoadIcon(string icon);

        Dictionary<string, ControlPanelItemValue> GetItemsValues();

        Task<Dictionary<string, ControlPanelItem>> GetItemsAsync();

        bool ShowConfirmation(string question, string info, string caption, MessageBoxIcon icon = MessageBoxIcon.Question,
            string id = null, CancellationToken cancellationToken = default);
    }
}

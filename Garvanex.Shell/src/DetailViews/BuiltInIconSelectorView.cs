/*
 * Lists every bitmap in UiGlobals.BitmapCache, sorted by key, as a large-icon item and lets the
 * user pick one. The OK button is enabled only while an item is selected, and a double click on a
 * selection presses OK.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Dialog listing the built-in icons (the bitmap cache of the UI layer) by id; OK takes the
    /// selected one, a double click too.
    /// </summary>
    public class BuiltInIconSelectorView : DialogControlBase, IDialogView
    {
        private readonly ListView _icons;

        public BuiltInIconSelectorView(string selectedIconId)
        {
            Name = "BuiltInIconSelectorView";
            var images = new ImageList { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };
            _icons = new ListView
            {
                Dock = DockStyle.Fill,
                MultiSelect = false,
                HideSelection = false,
                View = System.Windows.Forms.View.LargeIcon,
                LargeImageList = images,
                Name = "_icons"
            };

            foreach (var icon in UiGlobals.BitmapCache.OrderBy(x => x.Key))
            {
                images.Images.Add(icon.Key, icon.Value);
                // Items.Add(key, text, imageKey) gets the icon key for all three, so the item's
                // Name, which SelectedIconId returns, is the key itself.
                var item = _icons.Items.Add(icon.Key, icon.Key, icon.Key);
                // Preselects the item whose key equals selectedIconId, ignoring case. With a null
                // or unmatched id nothing is selected, and OK starts disabled.
                item.Selected = string.Equals(icon.Key, selectedIconId, System.StringComparison.OrdinalIgnoreCase);
            }

            _icons.DoubleClick += (s, e) =>
            {
                if (SelectedIconId != null)
                {
                    _okButton.PerformClick();
                }
            };
            _icons.SelectedIndexChanged += (s, e) => _okButton.Enabled = SelectedIconId != null;
            _okButton.Enabled = SelectedIconId != null;

            Panel.Controls.Add(_icons);
        }

        /// <summary>
        /// The id of the selected icon; null when none is selected.
        /// </summary>
        public string SelectedIconId => _icons.SelectedItems.Count > 0 ? _icons.SelectedItems[0].Name : null;

        public IButtonControl AcceptButton => _okButton;

        public IButtonControl CancelButton => _cancelButton;

        /// <summary>
        /// There is no view model; the caller reads SelectedIconId from the view itself.
        /// </summary>
        public IDialogViewModel DialogViewModel => null;
    }
}

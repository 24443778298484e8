/*
 * Builds a page with a header that holds a refresh button, a tree of items filling the middle, and
 * a warning label along the bottom. BindViewModel hands the tree its table directly and binds the
 * button and the warning through ControlBindings. UnbindViewModel undoes both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems
{
    /// <summary>
    /// Shows an <see cref="AccessControlItemsPageViewModel"/>: the controller's doors, partitions,
    /// zones and outputs as a tree, a refresh button in the header and the page's warning below.
    /// </summary>
    public class AccessControlItemsPageView : GarvanexXtraView
    {
        private readonly GarvanexViewHeaderControl _header;
        private readonly GarvanexNewHeaderIconButton _refresh;
        private readonly GarvanexLabel _warning;
        private readonly ItemsTreeView _itemsTreeView;

        public AccessControlItemsPageView()
        {
            _header = new GarvanexViewHeaderControl { Dock = DockStyle.Top, Name = "_header", Height = 36, Text = Resources.Caption_Items };
            _refresh = new GarvanexNewHeaderIconButton { Name = "_refresh", Image = Images.icon_16_refresh, Size = new Size(30, 30) };
            // The refresh button lives in the header's control panel rather than in the page
            // itself.
            _header.ControlPanel.Controls.Add(_refresh);
            // AutoSize is off so the label keeps a fixed strip of 24 pixels whenever it is shown.
            _warning = new GarvanexLabel { Dock = DockStyle.Bottom, Name = "_warning", AutoSize = false, Height = 24 };
            _itemsTreeView = new ItemsTreeView { Dock = DockStyle.Fill, Name = "_itemsTreeView" };

            // The Fill tree is added first. Docking is laid out from the last-added control, so
            // the header and the warning take their strips and the tree fills the space between
            // them.
            Controls.Add(_itemsTreeView);
            Controls.Add(_warning);
            Controls.Add(_header);
            Name = "AccessControlItemsPageView";
            Size = new Size(600, 400);
            ViewModelType = typeof(AccessControlItemsPageViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (AccessControlItemsPageViewModel)ViewModel;

            // The tree gets its view model by direct assignment rather than through
            // ControlBindings. ControlBindings.Clear therefore does not detach it, and
            // UnbindViewModel resets it separately.
            _itemsTreeView.ViewModel = viewModel.ItemsTable;
            ControlBindings.AddCommandBinding(_refresh, viewModel.ReloadConfigurationCommand);
            // A null warning and an empty warning both hide the label, so no empty strip is left
            // below the tree.
            ControlBindings.AddOneWayBinding(_warning, x => x.Visible, viewModel, x => x.Warning, x => !string.IsNullOrEmpty(x));
            ControlBindings.AddOneWayBinding(_warning, x => x.Text, viewModel, x => x.Warning);
        }

        protected override void UnbindViewModel()
        {
            // Detached before the bindings are cleared, so the tree stops showing the table of the
            // view model being removed.
            _itemsTreeView.ViewModel = null;
            ControlBindings.Clear();
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.NavBar.NavigationTree;

namespace Garvanex.Views
{
    /// <summary>
    /// A navigation tree on the left and the views on the right: selecting an item of
    /// <see cref="NavBarManager"/> is meant to show its view in <see cref="ViewCollection"/>.
    /// </summary>
    public class NavigatorViewsControl : XtraUserControl
    {
        private readonly NavigationTreeView _navigationTreeView;
        private readonly Panel _topBorder;

        public NavigatorViewsControl()
        {
            var table = new NavigationItemsTable();
            _navigationTreeView = new NavigationTreeView { Dock = DockStyle.Left, Width = 220, Name = "NavigationTreeView", ViewModel = table, IsRootPanelVisible = false };
            NavBarManager = new NavigationTreeManager(_navigationTreeView, table) { AllowPinned = false, UseTopLevelGroups = false };
            ViewCollection = new ViewCollection { Dock = DockStyle.Fill, Name = "ViewCollection" };
            _topBorder = new Panel { Dock = DockStyle.Top, Height = 1, BackColor = SystemColors.ControlDark, Visible = false };
            var splitter = new Splitter { Dock = DockStyle.Left, Width = 3 };

            Controls.Add(ViewCollection);
            Controls.Add(splitter);
            Controls.Add(_navigationTreeView);
            Controls.Add(_topBorder);
        }

        public NavigationTreeManager NavBarManager { get; }

        public ViewCollection ViewCollection { get; }

        /// <summary>
        /// Lets the user reorder the items of the navigation tree.
        /// </summary>
        public bool AllowReorder
        {
            get => _navigationTreeView.AllowReorder;
            set => _navigationTreeView.AllowReorder = value;
        }

        /// <summary>
        /// Draws a line above the navigation and the views.
        /// </summary>
        public bool IsNavigatorTopBorderVisible
        {
            get => _topBorder.Visible;
            set => _topBorder.Visible = value;
        }
    }
}

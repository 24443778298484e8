using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Grid of a device wizard: the rows of its grid view model, read-only (the pages edit them),
    /// with the current and selected rows passed back to the view model. Derived grids add the
    /// columns.
    /// </summary>
    public abstract class WizardGridView : GarvanexXtraView
    {
        private readonly GridViewHandler _gridViewHandler;

        protected WizardGridView()
        {
            Grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            GridView = new GarvanexGridView { GridControl = Grid };
            Grid.MainView = GridView;
            GridView.OptionsSelection.MultiSelect = true;
            GridView.OptionsBehavior.Editable = false;
            Controls.Add(Grid);

            GridViewBinder = new GridViewBinder(GridView);
            _gridViewHandler = new GridViewHandler(GridView);
        }

        protected GarvanexGridControl Grid { get; }

        protected GarvanexGridView GridView { get; }

        protected GridViewBinder GridViewBinder { get; }

        protected override void BindViewModel()
        {
            base.BindViewModel();
            var model = (IBaseGridViewModel)ViewModel;
            Grid.DataSource = model.ItemsSource;
            _gridViewHandler.DataSource = model;
        }

        protected override void UnbindViewModel()
        {
            _gridViewHandler.DataSource = null;
            Grid.DataSource = null;
            base.UnbindViewModel();
        }
    }
}

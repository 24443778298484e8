/*
 * Shows a channel's digital inputs as a single-select grid inside the page panel. The constructor
 * builds the grid and its two columns once. Each time a view model is bound, the header text
 * follows the model's Title and the grid shows model.Items; on unbinding, the grid's data source
 * is cleared. Ticking the enabled column edits the row objects held in model.Items.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Inputs page: a table of the channel's digital inputs in which each input is switched on or
    /// off. The header shows the view model's title.
    /// </summary>
    public class InputsConfigurationView : DetailPageView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;

        public InputsConfigurationView()
        {
            Name = "InputsConfigurationView";
            ViewModelType = typeof(InputsConfigurationViewModel);

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Top, Height = 300 };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            _grid.ViewCollection.Add(_gridView);
            _gridView.DefaultUi().SingleSelect();

            // Only the enabled column can be edited.
            new GridViewBinder(_gridView)
                .AddColumn(c => c.NewColumn<InputsTableItem, string>(Resources.InputsConfigurationView_Title_Column, 250, x => x.Title)
                    .Do(x => x.GridColumn.OptionsColumn.AllowEdit = false))
                .AddColumn(c => c.NewColumn<InputsTableItem, bool>(Resources.InputsConfigurationView_Enabled_Column, 80, x => x.IsEnabled));
            // The view must be editable for the enabled column's check box to accept input; the
            // title column stays locked by its own AllowEdit=false.
            _gridView.OptionsBehavior.Editable = true;

            Panel.Controls.Add(_grid);

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (InputsConfigurationViewModel)ViewModel;

            // One-way binding: the header follows changes to Title but never writes back to the
            // model.
            ControlBindings.AddOneWayBinding(Header, x => x.Text, model, x => x.Title);
            _grid.DataSource = model.Items;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Releases the old rows.
            _grid.DataSource = null;
        }
    }
}

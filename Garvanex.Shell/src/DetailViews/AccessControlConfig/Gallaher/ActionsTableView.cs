using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Server;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// The table of the Gallagher actions page (its view model is the page's): title and id of each
    /// action; the current row is the table's current action.
    /// </summary>
    public class ActionsTableView : ReadOnlyGridView
    {
        public ActionsTableView()
            : base(b => b
                .AddColumn(c => c.NewTextColumn<ActionGridItem, string>(Resources.TitleColumn_Caption, 300, x => x.Title))
                .AddColumn(c => c.NewTextColumn<ActionGridItem, string>(Resources.Table_Column_Code, 200, x => x.Id)))
        {
            Name = "ActionsTableView";
        }

        private ActionsTable Table => (ViewModel as ActionsPageViewModel)?.Table;

        public void Search(string criteria)
        {
            Table?.Search(criteria);
        }

        protected override void BindViewModel()
        {
            _gridViewHandler.DataSource = Table;
            _grid.DataSource = Table?.ItemsSource;
        }
    }
}

/*
 * Builds the database and server lookups of the audit filter's database page and binds their
 * values to the page model. Editors are created on the first binding only, and every binding then
 * ties them to the current model's Database and ServerId.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// Page view of <see cref="FilterDatabasePageViewModel"/>.
    /// </summary>
    public class FilterDatabasePageView : EditorPageView
    {
        public FilterDatabasePageView()
        {
            ViewModelBinding += (s, e) =>
            {
                var model = (FilterDatabasePageViewModel)ViewModel;
                // Adding the lookups once keeps a rebind from stacking duplicate editors; their
                // item lists stay those of the first model bound.
                if (_database == null)
                {
                    _database = AddLookup(Resources.FilterDatabasePageView_Database_Caption, model.Databases);
                    _server = AddLookup(Resources.FilterDatabasePageView_Server_Caption, model.Servers);
                }

                ControlBindings.AddBinding(_database.LookUpEdit, x => x.EditValue, model, x => x.Database);
                ControlBindings.AddBinding(_server.LookUpEdit, x => x.EditValue, model, x => x.ServerId);
            };
        }

        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _database;

        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _server;
    }
}

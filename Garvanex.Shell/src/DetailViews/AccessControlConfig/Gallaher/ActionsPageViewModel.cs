/*
 * Loads the actions the server reads for the configuration into a table. Loading starts on the
 * first activation and on each refresh, and the editor shows the current row. A load runs
 * asynchronously, marks the page busy while it lasts, and on failure keeps the old rows and shows
 * a warning instead.
 */
using System;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// Page of the actions a Gallagher system offers the rules, as the server reads them from the
    /// system. Read when the page is first shown and on refresh; the page changes nothing.
    /// </summary>
    [View(typeof(ActionsPageView))]
    public class ActionsPageViewModel : GarvanexPageViewModel
    {
        /// <summary>
        /// True while a load is running. It keeps the refresh command disabled so loads never
        /// overlap.
        /// </summary>
        private bool _isBusy;

        public ActionsPageViewModel()
        {
            // The editor is given the same table, so it follows the table's current row.
            EditorViewModel = new ActionEditorViewModel(Table);
            ReloadConfigurationCommand = new HardCommand(ExecuteReloadConfigurationCommand, CanExecuteReloadConfigurationCommand);
        }

        public ActionsTable Table { get; } = new ActionsTable();

        public ActionEditorViewModel EditorViewModel { get; }

        public ICommand ReloadConfigurationCommand { get; }

        public bool IsConfigurationReceived { get; private set; }

        public string Warning { get; private set; }

        /// <summary>
        /// Null when the parent is not an ICSObjectViewModel or its clone is not an
        /// AccessControlConfig.
        /// </summary>
        private CentralServer.AccessControlConfig AccessControl => (ParentViewModel as ICSObjectViewModel)?.CsObjectClone as CentralServer.AccessControlConfig;

        protected override void OnActivated()
        {
            // Runs only until a load succeeds. After a failure the flag stays false, so the next
            // activation tries again.
            if (!IsConfigurationReceived)
                ReloadConfigurationCommand.Execute();
        }

        private bool CanExecuteReloadConfigurationCommand()
        {
            // A configuration that is not saved yet has nothing for the server to read.
            return !_isBusy && AccessControl != null && !AccessControl.IsNew();
        }

        private async void ExecuteReloadConfigurationCommand()
        {
            // The id is taken before the await, so the request uses the configuration shown when
            // the load started.
            var id = AccessControl.Id;
            _isBusy = true;
            // Update right after setting the flag disables refresh for the duration of the load.
            Update();

            try
            {
                var actions = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetAccessControlActions(id));
                // The rows are replaced in one go and the first becomes current. An empty result
                // leaves none current, and the editor hides.
                Table.Items.Reset(actions.Select(x => new ActionGridItem(x)));
                Table.Current = Table.Items.FirstOrDefault();
                IsConfigurationReceived = true;
                Warning = null;
            }
            catch (Exception e)
            {
                IsConfigurationReceived = false;
                // Rows from an earlier load stay in place. The warning shows the failure text
                // after the fixed message.
                Warning = Resources.ActionsPageViewModel_ReadFailed + " " + e.Message;
            }
            finally
            {
                // Clearing the busy flag in finally enables refresh again on both success and
                // failure.
                _isBusy = false;
                Update();
            }
        }
    }
}

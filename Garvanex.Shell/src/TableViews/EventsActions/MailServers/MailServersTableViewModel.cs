/*
 * Shows mail servers in an events-and-actions table with create, test, copy, edit and delete
 * actions. The table is enabled only when the MailSupport feature is present. The Test action
 * opens a dialog for a recipient, subject and body, then sends a test request for the selected
 * server and reports the outcome in an information, warning or error box. The _executing flag is
 * shared between the test command and its can-execute check. Every change to that flag is followed
 * by Update() so the action state refreshes and only one test runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.TableViews.EventsActions.MailServers
{
    /// <summary>
    /// View model for <see cref="MailServersTableView"/>.
    /// </summary>
    [Id("{99CA42BA-1573-4921-8500-6DCB2FFB2B6A}")]
    public class MailServersTableViewModel : EventsActionsTableViewModel<MailServersTableItem>
    {
        /// <summary>
        /// Create MailServers table GUI
        /// </summary>
        public MailServersTableViewModel() : base(true)
        {
            // User actions
            Actions.Add(
                new UserAction(ExecuteCreateGlobalEventCommand)
                {
                    Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.MailServer).NewItemCommandTitle, ActionType = UserActionType.Create,
                    IsDefault = true
                }.Set(
                    x => x.Restrictions.Add(new ObjectTypesRestriction(CSObjectTypes.MailServer))));

            // Test is available only when CanExecuteTestMailServerCommand allows it.
            Actions.Add(
                new UserAction(ExecuteTesMailServerCommand, CanExecuteTestMailServerCommand)
                {
                    Text = "Test", ActionType = UserActionType.Other
                }.Set(
                    x => x.Restrictions.Add(new ObjectTypesRestriction(CSObjectTypes.MailServer))));

            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();

            // Availability is decided once, here, from the session's feature set.
            IsEnabled = Globals.Features.Contains(Feature.MailSupport);
        }

        /// <summary>
        /// True while a test is running; CanExecuteTestMailServerCommand reads it to block a second
        /// test.
        /// </summary>
        private bool _executing;

        /// <summary>
        /// Created on the first test and reused afterwards, so values entered in the test dialog
        /// carry over to the next test.
        /// </summary>
        private TestMailServerViewModel _testMailServerViewModel;

        /// <summary>
        /// We had to override this method because we need to:
        /// - Request specific data ServerDatabase.MailServers
        /// - Order list of items
        /// </summary>
        /// <param name="options"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Mail servers and the object list are requested in a single server call.
            var request = new List<CSObjectTypes> { CSObjectTypes.MailServer, CSObjectTypes.ObjectList };

            var data = await GetServerDataAsync(request, cancellationToken);

            if (data == null)
                return default;

            var mailServers = data.GetReadOnlyEntityMap<MailServer>();

            var items = new List<MailServersTableItem>();

            items.AddRange(mailServers.Select(x => new MailServersTableItem(x.Value)));

            return new GetDataResponse(items.OrderBy(x => x.ItemType).ThenBy(x => x.Title).ToList());
        }

        private bool CanExecuteTestMailServerCommand()
        {
            // Requires exactly one selected row and no running test; for example, two selected
            // rows or a test in progress disable Test.
            return !_executing && GetSelectedItems().Count() == 1;
        }

        private async void ExecuteCreateGlobalEventCommand()
        {
            // The table is refreshed only when the create dialog result was applied.
            if (Utils.CreateResource<MailServer>(new ResourceContext {ParentGroup = Context.ParentGroup}).IsApplied)
                await RefreshAsync();
        }

        private async void ExecuteTesMailServerCommand()
        {
            // The flag is set and Update() called before any await, so the Test action disables at
            // once.
            _executing = true;
            Update();

            try
            {
                // The same source is handed to the progress dialog, so cancelling there cancels
                // the server call; the resulting OperationCanceledException is swallowed without a
                // message.
                using var cancellation = new CancellationTokenSource();

                var token = cancellation.Token;

                try
                {
                    // Single depends on the one-row rule in the can-execute check; any exception
                    // it throws is reported by the general catch below.
                    var selectedItem = (MailServer)GetSelectedItems().Single().CsObject;

                    var viewModel = _testMailServerViewModel ?? (_testMailServerViewModel = new TestMailServerViewModel());

                    using var view = new TestMailServerView();

                    view.ViewModel = viewModel;

                    // If the dialog is dismissed, nothing is sent, and the finally block still
                    // clears the flag.
                    if (!DialogUtils.ShowDialogView(view))
                        return;

                    var request = new TestMailServerRequest {MailServerId = selectedItem.Id, Body = viewModel.Body, Email = viewModel.To, Subject = viewModel.Subject};

                    TestMailServerResponse CallAsync(AdminSession s) => s.TestMailServer(request);

                    // The target server id comes from the dialog's view model, while the request
                    // carries the selected mail server's Id.
                    var task = ServerHelpers.ExecuteAsync(viewModel.ServerId, (Func<AdminSession, TestMailServerResponse>) CallAsync, token);

                    await DialogUtils.DoWithUiProgressAsync(task, "Test", "Test in progress", cancellation);

                    // The result, or any exception from the call, is obtained by awaiting the task
                    // after the progress UI ends.
                    var response = await task;

                    if (response.Error == ErrorCodeEnum.NoError)
                    {
                        // Lines are joined with CRLF and blank entries are dropped, so an empty
                        // ErrorText leaves only the success line.
                        DialogUtils.ShowInformation("Mail server test succeeded", string.Join("\r\n", new[] { "Mail server test succeeded", response.ErrorText }.Where(x => !string.IsNullOrWhiteSpace(x))), "Mail server test");
                    }
                    else
                    {
                        // On failure the error code is formatted with the result formatter and
                        // placed ahead of any error text.
                        DialogUtils.ShowWarning("Mail server test failed", string.Join("\r\n", new[] { response.Error.FormatWith(Globals.Formatters.ResultFormatter), response.ErrorText }.Where(x => !string.IsNullOrWhiteSpace(x))), "Mail server test");
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    DialogUtils.ShowError("Mail server test failed", string.Join("\r\n", new[] { ex.Message }.Where(x => !string.IsNullOrWhiteSpace(x))), "Mail server test");
                }
            }
            finally
            {
                // The finally block runs on every path, including early return and exceptions, so
                // Test becomes available again.
                _executing = false;
                Update();
            }
        }
    }
}

/*
 * Runs the mail servers table's Test action on a seed server and checks the failure message that
 * follows. A DialogShowing handler registered through the session fills and confirms the test mail
 * dialog and records the text of every other dialog. The test then waits until a message has been
 * recorded and the command can run again, and inspects the last message after the form is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.TableViews.EventsActions.MailServers;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// The mail servers table's test against the central-server stand-in: the test mail is sent
    /// through the selected server and what the stand-in answers is shown.
    /// </summary>
    public class MailServerTestTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public MailServerTestTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_test_of_a_mail_server_without_a_host_reports_the_servers_refusal()
        {
            var shown = new List<string>();
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                // Every dialog is cancelled; only the test mail dialog gets a DialogResult, taken
                // from its model's result after OK.
                e.Cancel = true;
                var view = MainWindowSession.Find<TestMailServerView>(e.Form);
                if (view != null)
                {
                    var model = (TestMailServerViewModel)view.ViewModel;
                    model.To = "operator@example.org";
                    model.Subject = "Test";
                    model.OkCommand.Execute(null);
                    e.Form.DialogResult = model.Result.IsSuccess ? DialogResult.OK : DialogResult.Cancel;
                    return;
                }
                // The non-empty texts of all the form's controls are joined into one string, so
                // both the caption and the message body can be searched.
                shown.Add(string.Join(" ", MainWindowSession.All(e.Form).Select(x => x.Text).Where(x => !string.IsNullOrEmpty(x))));
            };
            using (var session = new MainWindowSession(_host.Port, mainWindow: false))
            using (var form = new Form())
            {
                // The handler is registered before Execute so that the test mail dialog is
                // answered from the moment it opens.
                session.Answer(answer);
                form.Show();
                var table = new MailServersTableViewModel();
                // The seed's office mail server has no host.
                var mailServer = Globals.CurrentSession.DataReader.GetCachedItem<MailServer>(17002);
                table.SetSelectedItems(new[] { new MailServersTableItem(mailServer) });
                var test = table.Actions.Single(x => x.Text == "Test");
                // With one server selected, the Test command must be enabled.
                Assert.True(test.CanExecute(null));

                test.Execute(null);
                // Waiting for both conditions means the test has ended and its outcome has been
                // shown, not only that a dialog appeared.
                MainWindowSession.WaitFor(() => shown.Count > 0 && test.CanExecute(null));
            }

            // Last throws if no dialog was recorded, which fails the test as well.
            var message = shown.Last();
            Assert.Contains("Mail server test failed", message);
            Assert.Contains("The mail server host, the sender or the recipient is missing", message);
        }
    }
}

/*
 * Drives the organization wizard and two steps of the small-business setup wizard through their
 * view models, with a MainWindowSession connected to the fixture's central server, and then checks
 * what was saved. Each test passes AnswerDialogs two things: an action that opens a dialog, and a
 * handler that gets every form opened by that action. The handler finds controls or view models by
 * name or type and clicks or sets them as a user would. Values read inside the handler go into
 * locals and are asserted after AnswerDialogs returns. In the users test, one handler answers
 * three different forms and tells them apart by what each one contains.
 */
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.EventActionRules;
using Garvanex.Shell.Views.Wizards.InitialSetup;
using Garvanex.Shell.Views.Wizards.InitialSetup.EventsActions;
using Garvanex.Shell.Views.Wizards.InitialSetup.Organizations;
using Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups;
using Garvanex.Shell.Views.Wizards.InitialSetup.Users;
using Garvanex.Shell.Views.Wizards.Utils;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Wizards
{
    /// <summary>
    /// The initial-setup wizard's steps and the organization wizard against the central-server stand-in. Nothing in
    /// the client opens them, so their view models run here, with the dialogs they open answered as a user would.
    /// </summary>
    public class InitialSetupWizardTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture; only its Port is used, so each
        /// session points at the same server.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public InitialSetupWizardTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_organization_wizard_adds_the_organization_applied_in_its_editor_to_its_data_set_and_lists_it()
        {
            // The wizard code runs inside this using, connected on the fixture's port; with
            // mainWindow false, no main window is part of the session.
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var wizard = new OrganizationWizardViewModel();
                // These locals are set from inside the dialog handler and asserted only after the
                // dialog has closed.
                var refusedBlank = false;
                string[] listed = null;
                bool hiddenBySearch = false, shownBySearch = false;
                ViewDialogResult result = null;
                // The dialog view model wraps the same wizard object as its multi-page model, so
                // the DataSet checks below read what the dialog edited.
                using (var view = new OrganizationWizardView { ViewModel = new OrganizationWizardDialogViewModel { MultiPageViewModel = wizard } })
                {
                    // The first delegate opens the modal dialog and stores its result; the second
                    // answers the form that the dialog shows.
                    MainWindowSession.AnswerDialogs(() => result = DialogUtils.ShowDialogView(view), form =>
                    {
                        var apply = MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_apply");
                        // This first Apply runs with the title still empty, and the count read
                        // next shows that no organization was added.
                        apply.PerformClick();
                        refusedBlank = wizard.Organizations.Count == 0;
                        MainWindowSession.Find<GarvanexTextBox>(form, x => x.Name == "_title").TextEdit.Text = "North branch";
                        // Validating the form makes the typed title take effect before the second
                        // Apply, which then adds North branch.
                        form.ValidateChildren();
                        apply.PerformClick();
                        var table = MainWindowSession.Find<OrganizationTableView>(form).OrganizationTableViewModel;
                        listed = table.Items.Select(x => x.Title).ToArray();
                        // The table searches the texts its grid shows.
                        table.Search("south");
                        // The table has one row, so index 0 is North branch: "south" hides it, and
                        // "north" shows it again even though the title is capitalised.
                        hiddenBySearch = !table.GetIsItemVisible(0);
                        table.Search("north");
                        shownBySearch = table.GetIsItemVisible(0);
                        // OK closes the form, so ShowDialogView returns and result is set.
                        MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_okButton").PerformClick();
                    });
                }

                Assert.True(refusedBlank);
                Assert.Equal(new[] { "North branch" }, listed);
                Assert.True(hiddenBySearch && shownBySearch);
                // Assert.True takes a ViewDialogResult here, so the type converts to bool; the
                // check expects the dialog to have ended with OK.
                Assert.True(result);
                var organization = wizard.DataSet.Organizations.Single().CsObject;
                Assert.Equal("North branch", organization.Title);
                // The organization is read from the wizard's own DataSet, where its Id is below
                // zero.
                Assert.True(organization.Id < 0);
            }
        }

        [Fact]
        public void The_users_step_saves_the_groups_and_users_made_in_its_dialogs()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Step index 1 is the users step; Run shows its dialogs and returns whether the
                // step passed.
                var step = new SmallBusinessWizardViewModel().WizardViewModelSteps[1];
                var passed = false;
                // One handler answers every form the step opens, in turn: the yes/no question, the
                // user-group wizard, then the user wizard. Each branch returns once it has dealt
                // with its form.
                MainWindowSession.AnswerDialogs(() => passed = step.Run(), form =>
                {
                    // The question whether to make user groups first.
                    var yes = MainWindowSession.Find<Button>(form, x => x.DialogResult == DialogResult.Yes);
                    // Find gives null when the form has no Yes button, so the group and user forms
                    // fall through to the checks below.
                    if (yes != null)
                    {
                        yes.PerformClick();
                        return;
                    }

                    var groups = MainWindowSession.Find<UserGroupWizardView>(form);
                    if (groups != null)
                    {
                        var dialog = (UserGroupWizardDialogViewModel)groups.ViewModel;
                        var pages = dialog.MultiPageViewModel.Pages;
                        var details = (UserGroupDetailPageViewModel)pages[0];
                        // The create command gives the table a new Current row, which the next
                        // lines edit.
                        details.CreateCommand.Execute(null);
                        // A group must have a title no other group has.
                        details.Wizard.Table.Current.Title = "Operators";
                        dialog.OkCommand.Execute(null);
                        // OK with the taken title does not succeed, so the same row can be renamed
                        // and OK tried again.
                        Assert.False(dialog.Result.IsSuccess);
                        details.Wizard.Table.Current.Title = "Night shift";
                        ((UserGroupResourcesPageViewModel)pages[1]).Items.Single(x => x.Title == string.Format(Resources.UserGroupResourcesPageViewModel_Entry_Format, "Gate camera", UserPermissions.View)).IsChecked = true;
                        ((UserGroupAdminPermissionsPageViewModel)pages[2]).Items.Single(x => Equals(x.Key, AdminPermissions.DeviceManagement)).IsChecked = true;
                        dialog.OkCommand.Execute(null);
                        return;
                    }

                    // A form that is neither the question nor the group wizard is taken to be the
                    // user wizard.
                    var users = (UserWizardDialogViewModel)MainWindowSession.Find<UserWizardView>(form).ViewModel;
                    var page = (UserDetailPageViewModel)users.MultiPageViewModel.Pages[0];
                    page.CreateCommand.Execute(null);
                    page.UserTable.Current.LoginName = "night1";
                    page.UserTable.Current.Password = "Night#1";
                    // The group is chosen by display text, so it must be the Night shift group
                    // saved by the previous dialog.
                    page.GroupId = page.GroupEntries.Single(x => x.DisplayText == "Night shift").Key;
                    users.OkCommand.Execute(null);
                });

                Assert.True(passed);
                // The completion text is formatted with one group and one user.
                Assert.Equal(string.Format(Resources.SmallBusinessWizardViewModel_ExecuteUsersStep_Completed_Format, 1, 1), step.Description);
                // The checks read through the current session's data reader, not the dialogs' own
                // tables.
                var reader = Globals.CurrentSession.DataReader;
                var group = reader.GetData<UserGroup>().Values.Single(x => x.Title == "Night shift");
                var user = reader.GetData<User>().Values.Single(x => x.LoginName == "night1");
                // Membership is stored as a Relation with the group as parent and the user as
                // child.
                Assert.Contains(reader.GetData<Relation>().Values, x => x.ParentId == group.Id && x.ChildId == user.Id);
                Assert.Equal(new[] { AdminPermissions.DeviceManagement }, reader.GetData<UserProfile>().Values.Single(x => x.ResourceId == group.Id).AdminPermissions.ToArray());
                // The permission stored for the group on resource 1020 must be exactly View.
                Assert.Equal(UserPermissions.View, reader.GetData<Permission>().Values.Single(x => x.RecipientId == group.Id && x.ResourceId == 1020).Permissions);
            }
        }

        [Fact]
        public void The_events_step_saves_the_rule_made_in_its_dialog_and_opens_the_configurator_on_the_server()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Step index 2 is the events step.
                var step = new SmallBusinessWizardViewModel().WizardViewModelSteps[2];
                int? configuredServer = null;
                var passed = false;
                // Two forms appear: first the events-actions wizard, then, because
                // IsOpenConfigurator is set, the rules configurator, whose ServerId is recorded.
                MainWindowSession.AnswerDialogs(() => passed = step.Run(), form =>
                {
                    var configurator = MainWindowSession.Find<EventsActionRulesConfiguratorView>(form);
                    if (configurator != null)
                    {
                        configuredServer = configurator.ViewModel.ServerId;
                        return;
                    }

                    var wizard = MainWindowSession.Find<EventsActionsWizardView>(form).ViewModel;
                    // The event and the action are chosen by title; AddRuleCommand then pairs the
                    // two Current items into a rule.
                    wizard.EventsViewModel.Current = wizard.EventsViewModel.Items.Single(x => x.Title == "Gate camera plate alarm");
                    wizard.ActionsViewModel.Current = wizard.ActionsViewModel.Items.Single(x => x.Title == "Note the plate alarm in the audit journal");
                    wizard.AddRuleCommand.Execute(null);
                    // With this set, OK also opens the configurator, which the first branch of the
                    // handler catches.
                    wizard.IsOpenConfigurator = true;
                    wizard.OkCommand.Execute(null);
                });

                Assert.True(passed);
                Assert.Equal(string.Format(Resources.SmallBusinessWizardViewModel_ExecuteEventsActionsStep_Completed_Format, 1), step.Description);
                // The saved rule is found by its event id and must point at action 24001.
                var rule = Globals.CurrentSession.DataReader.GetData<EventActionRule>().Values.Single(x => x.EventId == 17004);
                Assert.Equal(24001, rule.ActionId);
                // The configurator must have been opened for server 1.
                Assert.Equal(1, configuredServer);
            }
        }
    }
}

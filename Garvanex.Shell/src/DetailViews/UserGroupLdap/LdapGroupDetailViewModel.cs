/*
 * Edits the title of an LDAP user group, which is picked from the groups the server reports rather
 * than typed. Load copies the group's title and resets change tracking. The select command fetches
 * the external groups asynchronously behind a progress UI and opens a single-select grid dialog
 * preselected on the current title. On confirmation it assigns the chosen group's FullName to
 * Title, and Save writes the title back to the group stored at load time.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using BindingFoundation;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Shell.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvanex.Data;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    public class LdapGroupDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
    {
        #region Fields

        /// <summary>
        /// True while a selection is running, which disables the command so a second dialog cannot
        /// start.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Set by Load and read by Save, so Load must run before Save.
        /// </summary>
        private ICSObject _resource;
        [TrackChanges]
        private string _title;

        #endregion

        #region Constructors

        public LdapGroupDetailViewModel()
        {
            this.AddValidationRule(() => this.Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title), x => Resources.DefaultDetailPageViewModel_TitleField_Error, ValidationSeverity.Error);
            this.SelectLdapGroupCommand = new HardCommand(ExecuteSelectLdapGroupCommand, CanExecuteSelectLdapGroupCommand);
        }

        #endregion

        #region Commands

        public ICommand SelectLdapGroupCommand { get; private set; }

        #endregion

        #region Methods

        public void Load(ICSObject resource, ObjectResult response)
        {
            this._resource = resource;
            var ldapGroup = (CentralServer.UserGroupLdap)_resource;
            // Assigned straight to the field, bypassing SetProperty, and then made the
            // change-tracking baseline by ResetChanges.
            this._title = ldapGroup.Title;
            this.ResetChanges();
            this.UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            ((CentralServer.UserGroupLdap)_resource).Title = _title;
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return this._title; }
            [UsedImplicitly]
            set { this.SetProperty(ref this._title, value); }
        }

        #endregion

        #region Private Methods

        private bool CanExecuteSelectLdapGroupCommand()
        {
            return !this._busy;
        }

        private async void ExecuteSelectLdapGroupCommand()
        {
            try
            {
                this._busy = true;
                List<ExternalUserGroup> ldapGroups;
                using (var cts = new CancellationTokenSource())
                {
                    // The same token source goes to the progress UI, so a cancellation there
                    // reaches this request.
                    var ldapGroupsTasks = Globals.CurrentSession.DataManager
                        .DoAsync(x => x.GetExternalUserGroups(), cts.Token);

                    await DialogUtils.DoWithUiProgressAsync(ldapGroupsTasks,
                        Resources.Ui_Reading_data, Resources.Ui_Reading_data, cts);
                    // The task has already finished here, so awaiting it again yields the list or
                    // rethrows its failure.
                    ldapGroups = await ldapGroupsTasks;
                }

                // With a title set, the first group whose FullName equals it exactly, with case
                // counted, is preselected; otherwise no group is preselected.
                var current = !string.IsNullOrEmpty(this._title)
                    ? ldapGroups.FirstOrDefault(x => x.FullName == this._title)
                    : null;

                var dialogViewModel = new ExternalUserGroupGridSelectorViewModel(ldapGroups) { Current = current };
                using (var viewWrapper = new ViewWrapper())
                {
                    viewWrapper.View = new ExternalUserGroupGridSelectorView
                    {
                        ViewModel = dialogViewModel,
                        TableCaption = Resources.LdapGroupDetailViewModel_ExecuteSelectLdapGroupCommand_TableCation
                    };

                    viewWrapper.ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Default;
                    // Title changes only when the dialog returns true and a row is selected, so
                    // cancelling leaves it unchanged.
                    if ((bool)DialogUtils.ShowDialogView(viewWrapper) && dialogViewModel.Current != null)
                    {
                        this.Title = dialogViewModel.Current.FullName;
                    }
                }
            }
            catch (OperationCanceledException) { }
            finally
            {
                // Runs on every outcome, including cancellation and other exceptions, so
                // UpdateState can make the command executable again.
                this._busy = false;
                this.UpdateState();
            }
        }

        #endregion
    }
}

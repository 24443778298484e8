/*
 * Edits one storage directory row from a directories page, working on a clone of the row's data so
 * that edits can be dropped. Assigning TableItem runs Read, which copies the clone's values into
 * bound properties, rebuilds the writing-mode list and resets change tracking. ApplyCommand
 * validates the fields, may adjust the quota against the selected local disk, checks the directory
 * with the server and writes the clone back into the row before raising Saved. Encryption changes
 * go through a password dialog and act on the clone directly. CancelCommand only raises Cancelled
 * with the current row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Views;
using Garvanex.Views.Passwords;
using GarvanexMessageBoxViewModel = Garvanex.Views.GarvanexMessageBoxViewModel;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Holds the editable copy of one directory, with its validation rules and the commands that
    /// the editor view binds to.
    /// </summary>
    public class DirectoryEditorViewModel : ChangeableViewModel
    {
        #region Fields

        /// <summary>
        /// Disk details for the selected local directory; Read takes them from the row and the
        /// directory picker replaces them. The quota defaults and limits come from them.
        /// </summary>
        RecordingDiskInformation mCurrentRecordingDiskInfo;
        /// <summary>
        /// Clone of the row's directory data; ApplyCommand writes it back into the row, so the row
        /// is left untouched until then.
        /// </summary>
        StorageDirectoryData mData;
        string mPath;
        double? mQuotaGB;
        DirectoriesTableItem mTableItem;
        string mUsername;
        StorageDirectoryWritingMode mWritingMode;

        #endregion
        #region Nested

        /// <summary>
        /// Carries the row that was saved or cancelled to the Saved and Cancelled handlers.
        /// </summary>
        public class EditItemEventArgs : EventArgs 
        {
            #region ctors

            public EditItemEventArgs(DirectoriesTableItem item)
            {
                Item = item;
            }

            #endregion
            #region  Properties

            public DirectoriesTableItem Item { get; }

            #endregion
        }

        #endregion
        #region ctors

        /// <summary>
        /// Commands are built before Parent is set, and the rules are added before TableItem is
        /// assigned, so the first Read runs with all of them in place.
        /// </summary>
        public DirectoryEditorViewModel(DirectoriesPageViewModel parent)
        {
            WritingModes = new BindingList<StorageDirectoryWritingMode>();

            Password = new PasswordBlockProperty();
            RegisterSubModel(() => Password);

            ChangeServerStorageCommand = new HardCommand(ExecuteChangeServerStorageCommand, CanExecuteChangeServerStorageCommand);
            ChangeEncryptionCommand = new HardCommand<EncryptionCipher>(ExecuteChangeEncryptionCommand, CanExecuteChangeEncryptionCommand);
            ChangeEncryptionPasswordCommand = new HardCommand(ExecuteChangeEncryptionPasswordCommand, CanExecuteChangeEncryptionPasswordCommand);
            ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
            CancelCommand = new HardCommand(ExecuteCancelCommand);
            SelectDirectoryCommand = new HardCommand(ExecuteSelectDirectoryCommand, CanExecuteSelectDirectoryCommand);

            Parent = parent;

            AddValidationRule(
                () => Path,
                () => this,
                x => !string.IsNullOrWhiteSpace(Path),
                x => Properties.Resources.DirectoryEditorViewModel_PathField_EmptyError);

            // Format check that applies only to new directories; an existing directory's path is
            // not editable here and always passes.
            AddValidationRule(
                () => Path,
                () => this,
                x =>
                {
                    if (!IsNew)
                        return true;

                    if (!ValidationHelpers.IsValidPath(x.Path)) 
                        return false;

                    if (!System.IO.Path.IsPathRooted(x.Path)) 
                        return false;

                    var root = System.IO.Path.GetPathRoot(x.Path);
                    if (root == null) 
                        return false;

                    // Shared directories need a network root such as \\host\share.
                    if(StorageDriveType == StorageDriveType.Shared && root.StartsWith(@"\\"))
                        return true;

                    // Local directories need a root that does not start with a backslash, such as
                    // D:\; a path whose root is a single backslash fails both cases.
                    if (StorageDriveType == StorageDriveType.Local && !root.StartsWith(@"\"))
                        return true;

                    return false;
                },
                x => Properties.Resources.DirectoryEditorViewModel_PathField_MalformedError);

            // The three quota rules each test a separate condition, so a null quota also fails the
            // two range rules, because lifted comparisons with null are false.
            AddValidationRule(
                () => QuotaGB,
                () => this,
                x => QuotaGB.HasValue,
                x => string.Format(Properties.Resources.GenericValidation_FieldMustContainValue_ErrorFormat));

            AddValidationRule(
                () => QuotaGB,
                () => this,
                x => QuotaGB >= 20,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeLessThan_ErrorFormat, "20 GB"));

            AddValidationRule(
                () => QuotaGB,
                () => this,
                x => QuotaGB <= 2097151,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeGreaterThan_ErrorFormat, "2097151 GB"));

            // A mode loaded from stored data may be missing from the list that Read builds, and
            // then this rule reports it.
            AddValidationRule(
                () => WritingMode,
                () => this,
                x => WritingModes.Contains(WritingMode),
                x => string.Format(Properties.Resources.GenericValidation_FieldValueNotInList_ErrorFormat));

            // Setting the row to null runs Read with no row, which clears the data and leaves only
            // Overwrite in WritingModes.
            TableItem = null;
        }

        #endregion

        #region Properties

        [NotifyPropertyChanged(false)]
        public bool IsPathEditable { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public StorageDirectoryWritingMode WritingMode
        {
            get => mWritingMode;
            set => SetField(ref mWritingMode, value);
        }

        [NotifyPropertyChanged(false)]
        public bool ShowWritingMode { get; private set; }


        public BindingList<StorageDirectoryWritingMode> WritingModes { get; }

        public BindingList<EncryptionCipher> EncryptionCiphers
        {
            // A new list is built on every get, holding all cipher values in Enum.GetValues order,
            // which sorts them by their underlying values.
            get { return new BindingList<EncryptionCipher>(Enum.GetValues(typeof(EncryptionCipher)).OfType<EncryptionCipher>().ToList()); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public EncryptionCipher EncryptionCipher => mData?.EncryptionCipher ?? EncryptionCipher.Null;

        public ICommand ChangeEncryptionCommand { get; private set; }

        public ICommand ApplyCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand ChangeEncryptionPasswordCommand { get; private set; }

        public ICommand ChangeServerStorageCommand { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool HasItem => mTableItem != null;

        [NotifyPropertyChanged(false)]
        public bool IsNew { get; private set; }

        public DirectoriesPageViewModel Parent { get; }

        [TrackChanges(TrackChangesDetectionOptions.Recursive)]
        public PasswordBlockProperty Password { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Path
        {
            get => mPath;
            set => SetField(ref mPath, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public double? QuotaGB
        {
            get => mQuotaGB;
            set => SetField(ref mQuotaGB, value);
        }

        public ICommand SelectDirectoryCommand { get; private set; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int ServerStorageId { get; private set; }

        [NotifyPropertyChanged(false)]
        public StorageDriveType StorageDriveType { get; private set; }


        /// <summary>
        /// Each assignment reloads the editor through Read, even when the same row is assigned
        /// again.
        /// </summary>
        [UsedImplicitly]
        public DirectoriesTableItem TableItem
        {
            get { return mTableItem; }
            set
            {
                mTableItem = value;
                Read();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Username
        {
            get => mUsername;
            set => SetField(ref mUsername, value);
        }

        /// <summary>
        /// Not bound to any view, and tracked for changes with EqualityComparer, so key edits made
        /// through encryption commands can count as changes.
        /// </summary>
        [TrackChanges(typeof(EqualityComparer))]
        [UsedImplicitly]
        IEnumerable<DirectoryKey> Keys => mData?.GetDirectoryKeys()?.ToArray();

        #endregion
        #region Properties

        /// <summary>
        /// Set only for the duration of Read's property copy.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool IsReading { get; set; }

        #endregion

        #region Events

        public event EventHandler<EditItemEventArgs> Cancelled;
        public event EventHandler<EditItemEventArgs> Saved;

        #endregion
        protected virtual void OnCancelled(EditItemEventArgs e)
        {
            Cancelled?.Invoke(this, e);
        }


        protected virtual void OnSaved(EditItemEventArgs e)
        {
            Saved?.Invoke(this, e);
        }

        #region Methods

        bool CanExecuteApplyCommand()
        {
            return HasItem;
        }

        bool CanExecuteChangeEncryptionCommand(EncryptionCipher encryptionCipher)
        {
            return !IsNew;
        }

        /// <summary>
        /// Changing the password only makes sense while a cipher is set.
        /// </summary>
        bool CanExecuteChangeEncryptionPasswordCommand()
        {
            return EncryptionCipher != EncryptionCipher.Null;
        }

        bool CanExecuteChangeServerStorageCommand()
        {
            return mTableItem != null;
        }

        /// <summary>
        /// The picker lists local directories only, and only a new row can choose its path.
        /// </summary>
        bool CanExecuteSelectDirectoryCommand()
        {
            return HasItem && IsNew && StorageDriveType == StorageDriveType.Local;
        }

        /// <summary>
        /// Acts on the clone alone; the row changes only when ApplyCommand runs.
        /// </summary>
        void DisableEncryption()
        {
            mData.DisableEncryption();

            Update();
        }

        /// <summary>
        /// Shows a set-password dialog without an existing-password field, and on success enables
        /// the cipher on the clone with the new password and hint.
        /// </summary>
        void EnableEncryption(EncryptionCipher encryptionCipher)
        {
            var vm = new SetPasswordDialogViewModel()
            {
                ExistingPass = { IsApplicable = false }
            };
            // Empty passwords are rejected on top of the dialog's own rules.
            vm.Pass1.AddValidationRule(
                () => vm.Pass1.Value,
                () => vm.Pass1.ValueT,
                x => !string.IsNullOrEmpty(x),
                x => Properties.Resources.DirectoryEditorViewModel_EnableEncryption_Password_cannot_be_empty);

            // The getter maps a null password to an empty string, so the validator always gets a
            // string.
            var passwordValidator = new StoragePasswordValidator(vm.Pass1, nameof(vm.Pass1.Value), () => vm.Pass1.ValueT ?? "");

            passwordValidator.CyberSecuritySettings = Globals.CurrentCyberSecuritySettings;

            // Called by hand so that the validator reacts to the initial empty value before the
            // dialog opens.
            passwordValidator.HandlePropertyChanged(vm.Pass1, nameof(vm.Pass1.Value));

            vm.UpdateState();
            using (var v = new SetPasswordView())
            {
                v.ViewModel = vm;
                var dr = DialogUtils.ShowDialogView(v);
                // A cancelled dialog leaves the encryption settings unchanged.
                if (!dr.IsSuccess)
                    return;

                mData.EnableEncryption(encryptionCipher, vm.Pass1.ValueT, vm.Hint.ValueT);

                Update();
            }
        }

        /// <summary>
        /// Validates, adjusts the quota, asks the server about the directory when needed, gives the
        /// keys new ids, writes the clone back into the row, raises Saved and then rereads the row.
        /// </summary>
        void ExecuteApplyCommand()
        {
            if (!HasItem)
                return;

            if (!Validate())
            {
                RaiseValidationError();
                return;
            }

            // The disk-size checks need disk details, which exist only for local directories that
            // have them.
            if (StorageDriveType == StorageDriveType.Local && mCurrentRecordingDiskInfo != null)
            {
                // The quota is compared with 91% of the disk, rounded to two places. With
                // TotalSpaceMB 102400 the limit is 91 GB, so a quota of 95 opens the warning; Yes
                // sets the quota to 90 GB, No keeps 95, and Cancel stops the save.
                if (QuotaGB > Math.Round(mCurrentRecordingDiskInfo.TotalSpaceMB * 0.91 / 1024, 2, MidpointRounding.AwayFromZero))
                {
                    var result = DialogUtils.ShowMessageBox(Garvanex.Shell.Properties.Resources.Dialog_Caption_Warning,
                        Garvanex.Shell.Properties.Resources.DirectoryEditorViewModel_QuotaSizeWarningText, "",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, null, 
                        GarvanexMessageBoxViewModel.MessageBoxMode.Normal,
                        new Dictionary<DialogResult, string>
                        {
                            {DialogResult.No, Garvanex.Shell.Properties.Resources.DirectoryEditorViewModel_No_caption}
                        });

                    if (result == DialogResult.Cancel)
                        return;

                    if (result == DialogResult.Yes)
                        QuotaGB = Math.Round(mCurrentRecordingDiskInfo.TotalSpaceMB * 0.9 / 1024, 2, MidpointRounding.AwayFromZero);
                }

                // The quota is then capped at the full disk size; with TotalSpaceMB 102400 any
                // quota above 100 becomes 100.
                if (QuotaGB > mCurrentRecordingDiskInfo.TotalSpaceMB / 1024)
                    QuotaGB = mCurrentRecordingDiskInfo.TotalSpaceMB / 1024;
            }

            // Same upper limit as the validation rule, applied again after the disk-based changes.
            if (QuotaGB > 2097151)
                QuotaGB = 2097151;

            var connection = Parent.Parent.Connection;
            // dir is the clone's own directory object, so the assignments below change mData
            // directly.
            var dir = mData.Directory;

            dir.Path = Path;
            dir.UserName = Username;
            dir.ServerId = Parent.Parent.Server.Id;
            dir.Id = mData.Directory.Id;
            dir.WritingMode = WritingMode;

            // The password is copied only when one was entered; otherwise dir keeps its current
            // value.
            if (Password.IsPasswordSet.ValueT)
                dir.Password = Password.Password1.ValueT;

            // The server is queried only when the directory is new, when a password was entered,
            // or when the user name changed since Read.
            if (IsNew || Password.IsPasswordSet.ValueT || IsPropertyChanged(nameof(Username)))
            {
                var r1 = connection.DataManager.Do(x => x.GetDirectoryInfo(dir, null));
                if (r1.Result != Result.Succeed)
                {
                    DialogUtils.ShowError(string.Format(Properties.Resources.Strings_ErrorFormat, r1.Result.FormatWith(Globals.Formatters.ResultFormatter)));
                    return;
                }

                // A new directory whose content needs a password asks the user before attaching
                // it, then asks for the password.
                if (IsNew && r1.IsPasswordReqired)
                {
                    var result = DialogUtils.ShowConfirmation(Properties.Resources.DirectoryEditorViewModel_AttachArchieveWarning,
                        Properties.Resources.DirectoryEditorViewModel_AttachArchieveWarningText,
                        Properties.Resources.DirectoryEditorViewModel_AttachArchieveWarningCaption, MessageBoxIcon.Question);

                    if (result != DialogResult.Yes)
                        return;

                    var ep = new EnterPasswordDialogViewModel();

                    var v = new EnterPasswordView();
                    v.ViewModel = ep;
                    using (var dlg = DialogUtils.CreateDialog(v, new DialogOptions(false, FormStartPosition.CenterParent, FormWindowState.Normal, null)))
                    {
                        // Repeats the password prompt until the server stops asking for one;
                        // cancelling the dialog or any failed server call ends the save without
                        // changes.
                        while (true)
                        {
                            ep.Hint = string.IsNullOrEmpty(r1.Hint) ? null : r1.Hint;

                            DialogUtils.ShowDialog(dlg);

                            if (!dlg.Result.IsSuccess)
                                return;

                            // r1 is replaced here, so ImportDirectory below gets the answer for
                            // the password that was accepted.
                            r1 = connection.DataManager.Do(x => x.GetDirectoryInfo(dir, ep.Pass.ValueT));
                            if (r1.Result != Result.Succeed)
                            {
                                DialogUtils.ShowError(
                                    string.Format(Properties.Resources.Strings_ErrorFormat,
                                        r1.Result.FormatWith(Globals.Formatters.ResultFormatter)));
                                return;
                            }

                            if (r1.IsPasswordReqired)
                            {
                                DialogUtils.ShowWarning("Wrong password");
                                continue;
                            }

                            break;
                        }
                    }
                }

                // Only new directories import the server's answer into the clone.
                if (IsNew)
                    mData.ImportDirectory(r1);
            }

            // Every key gets a fresh id from the session generator on each apply, including keys
            // that already had one.
            foreach (var key in mData.GetDirectoryKeys())
                key.Id = Globals.CurrentSession.IdGenerator.GetNextId();

            mData.Directory.StorageId = ServerStorageId;
            mData.QuotaGB = QuotaGB.Value;

            // The row takes the clone itself, so the editor must reread before it edits again,
            // which the Read call below does.
            mTableItem.DirectoryData = mData;
            mTableItem.RecordingDiskInfo = mCurrentRecordingDiskInfo;

            // Handlers get the updated row before Read resets the editor from it.
            OnSaved(new EditItemEventArgs(mTableItem));

            // Rereading clones the saved data again and clears the tracked changes.
            Read();
        }

        void ExecuteCancelCommand()
        {
            OnCancelled(new EditItemEventArgs(mTableItem));
        }

        /// <summary>
        /// Null disables encryption; any other cipher goes through the password dialog.
        /// </summary>
        void ExecuteChangeEncryptionCommand(EncryptionCipher encryptionCipher)
        {
            if (encryptionCipher != EncryptionCipher.Null)
            {
                EnableEncryption(encryptionCipher);

                return;
            }

            DisableEncryption();
        }

        /// <summary>
        /// Reruns EnableEncryption with the current cipher, so changing the password also sets the
        /// cipher again.
        /// </summary>
        void ExecuteChangeEncryptionPasswordCommand()
        {
            EnableEncryption(EncryptionCipher);

            this.UpdateState();
        }

        /// <summary>
        /// Lets the user pick a server storage id; the parent is told that the storages changed
        /// even when the pick is cancelled.
        /// </summary>
        void ExecuteChangeServerStorageCommand()
        {
            var id = ServerStorageId;

            // The id is passed by ref, so the value that comes back, changed or not, is stored in
            // ServerStorageId.
            Utils.SelectServerStorageId(ref id, Parent.Parent.ResourceContext, true, true);
            Parent.Parent.RaiseStoragesChanged();

            ServerStorageId = id;

            Update();
        }

        /// <summary>
        /// Offers the local directories that the table reports as free and, on a selection, takes
        /// the path and disk details from the chosen one.
        /// </summary>
        void ExecuteSelectDirectoryCommand()
        {
            try
            {
                var availableLocalDirs = Parent.TableViewModel.GetAvailableLocalDirectories()
                    .Select(x => new LocalDirectoryInfo(x)).ToList();

                // Preselects the entry whose path matches the current path exactly; with no match
                // nothing is preselected.
                var current = availableLocalDirs.FirstOrDefault(x => x.Path == Path);

                var picker = new SingleItemSelectorViewModel<LocalDirectoryInfo>(availableLocalDirs) {Current = current};

                using (var dlg = new ViewWrapper())
                {
                    dlg.View = new LocalDirectorySelectorView()
                    {
                        ViewModel = picker,
                        TableCaption = Garvanex.Shell.Properties.Resources.DirectoryEditorViewModel_Available_directories
                    };
                    dlg.ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.HelpButton;
                    // Only a successful dialog with a selection changes the path, disk details and
                    // quota.
                    if ((bool) DialogUtils.ShowDialogView(dlg) && picker.Current != null)
                    {
                        mCurrentRecordingDiskInfo = picker.Current.RecordingDiskInformation;
                        Path = mCurrentRecordingDiskInfo.Path;
                        // The new quota is 90% of the disk, rounded to two places; for
                        // TotalSpaceMB 51200 that is 45 GB.
                        QuotaGB = mCurrentRecordingDiskInfo != null
                            ? Math.Round(mCurrentRecordingDiskInfo.TotalSpaceMB * 0.9 / 1024, 2, MidpointRounding.AwayFromZero)
                            : (double?) null;
                    }
                }
            }
            finally
            {
                this.UpdateState();
            }
        }

        /// <summary>
        /// Loads the editor from the current row, or clears it when there is no row, inside one
        /// UpdateScope.
        /// </summary>
        void Read()
        {
            using (new UpdateScope(this))
            {
                IsReading = true;

                try
                {
                    if (mTableItem != null)
                    {
                        // Works on a clone so that cancelling leaves the row unchanged.
                        mData = mTableItem.DirectoryData.Clone();
                        mCurrentRecordingDiskInfo = mTableItem.RecordingDiskInfo;
                        IsNew = mTableItem.IsNew;
                        StorageDriveType = mData.StorageDriveType;
                        Path = mData.Directory.Path;
                        Username = mData.Directory.UserName;
                        // Existing directories keep their stored quota. New ones default to 90% of
                        // their disk, for example 90 GB for TotalSpaceMB 102400, or null without
                        // disk details, which fails validation until a quota is entered.
                        QuotaGB = !IsNew
                            ? mData.QuotaGB
                            : mCurrentRecordingDiskInfo != null
                                ? Math.Round(mCurrentRecordingDiskInfo.TotalSpaceMB * 0.9 / 1024, 2, MidpointRounding.AwayFromZero)
                                : (double?)null;
                        ServerStorageId = mData.Directory.StorageId;
                        Password.Reset(false);
                        // Only new shared directories let the user type a path; new local ones use
                        // the picker instead.
                        IsPathEditable = StorageDriveType == StorageDriveType.Shared && IsNew;
                        WritingMode = mData.Directory.WritingMode;
                    }
                    else
                    {
                        mCurrentRecordingDiskInfo = null;
                        mData = null;
                    }

                    // Modes come from the disk details; without them only Overwrite is offered.
                    WritingModes.Reset(mCurrentRecordingDiskInfo?.WritingModes ?? new List<StorageDirectoryWritingMode> { StorageDirectoryWritingMode.Overwrite });
                }
                finally
                {
                    IsReading = false;

                    // Changes are cleared after the loaded values are set, so loading alone does
                    // not count as an edit.
                    ResetChanges();
                    this.NotifyProperties(true);
                    Update();

                    // The selector is shown when there is a choice to make, or when the stored
                    // mode is invalid so that the user can see the error and fix it.
                    ShowWritingMode = WritingModes.Count > 1 || EnsureValidationResult().GetError(this, nameof(WritingMode)) != null;

                    Update();
                }
            }
        }

        #endregion
    }
}

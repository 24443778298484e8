/*
 * Builds the storage directories page entirely in code. The inherited read-only grid gets three
 * columns, a flow bar of table commands is docked on top, and an editor panel for one directory is
 * docked at the bottom. BindViewModel splits the DirectoriesPageViewModel into its table part and
 * its editor part. The grid and command buttons go to the table; every field, the picker buttons
 * and apply/cancel go to the editor. The two parts share nothing in this view beyond the page
 * model. Validation errors of the editor are shown through a registered error manager.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Server;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Shows a <see cref="DirectoriesPageViewModel"/>: the directories table with its commands, and
    /// below it the editor of the selected or new directory.
    /// </summary>
    public class DirectoriesPageView : ReadOnlyGridView
    {
        private readonly FlowLayoutPanel _commands;
        private readonly GarvanexSimpleButton _createLocal;
        private readonly GarvanexSimpleButton _createShared;
        private readonly GarvanexSimpleButton _delete;
        private readonly GarvanexSimpleButton _moveUp;
        private readonly GarvanexSimpleButton _moveDown;
        private readonly GarvanexTableLayoutPanel _editor;
        private readonly GarvanexTextBox _path;
        private readonly GarvanexSimpleButton _selectDirectory;
        private readonly GarvanexTextBox _quota;
        private readonly GarvanexTextBox _storage;
        private readonly GarvanexSimpleButton _selectStorage;
        private readonly GarvanexLookupEditBox2 _writingMode;
        private readonly GarvanexTextBox _username;
        private readonly GarvanexSimpleButton _apply;
        private readonly GarvanexSimpleButton _cancel;

        /// <summary>
        /// The grid shows path, quota in GB and storage title, with widths given as 220, 90 and
        /// 140.
        /// </summary>
        public DirectoriesPageView()
            : base(b => b
                .AddColumn(c => c.NewTextColumn<DirectoriesTableItem, string>(Resources.DirectoriesTableView_PathColumn_Caption, 220, x => x.Path))
                .AddColumn(c => c.NewTextColumn<DirectoriesTableItem, double>(Resources.DirectoriesPageView_QuotaColumn_Caption, 90, x => x.QuotaGB))
                .AddColumn(c => c.NewTextColumn<DirectoriesTableItem, string>(Resources.DirectoriesPageView_StorageColumn_Caption, 140, x => x.StorageTitle)))
        {
            _createLocal = NewButton("_createLocal", Resources.DirectoriesPageView_CreateLocal);
            _createShared = NewButton("_createShared", Resources.DirectoriesPageView_CreateShared);
            _delete = NewButton("_delete", Resources.DirectoriesPageView_Delete);
            _moveUp = NewButton("_moveUp", Resources.DirectoriesPageView_MoveUp);
            _moveDown = NewButton("_moveDown", Resources.DirectoriesPageView_MoveDown);
            _commands = new FlowLayoutPanel { Name = "_commands", Dock = DockStyle.Top, AutoSize = true };
            // The command buttons appear in the order of this array, left to right.
            _commands.Controls.AddRange(new Control[] { _createLocal, _createShared, _delete, _moveUp, _moveDown });

            _path = NewTextBox("_path", Resources.DirectoriesTableView_PathColumn_Caption);
            _selectDirectory = NewButton("_selectDirectory", Resources.DirectoryEditorViewModel_Available_directories);
            _quota = NewTextBox("_quota", Resources.DirectoriesPageView_QuotaColumn_Caption);
            _storage = NewTextBox("_storage", Resources.DirectoriesPageView_StorageColumn_Caption);
            // Storage cannot be typed in; it changes only through the select storage command, and
            // the box shows the storage's title.
            _storage.TextEdit.Properties.ReadOnly = true;
            _selectStorage = NewButton("_selectStorage", Resources.DirectoriesPageView_SelectStorage);
            _writingMode = new GarvanexLookupEditBox2 { Name = "_writingMode", Caption = Resources.DirectoriesPageView_WritingMode, EditMaximumSize = new Size(380, 0), Dock = DockStyle.Top, AutoSize = true };
            // The writing mode lookup gets the same default look and entry formatting as other
            // lookup boxes.
            _writingMode.LookUpEdit.Properties.DefaultUi();
            _writingMode.LookUpEdit.Properties.FormatForLookupEntry();
            _username = NewTextBox("_username", Resources.NetworkPageDetailView_Username);
            _apply = NewButton("_apply", Resources.DirectoryEditorView_AddButtonText_IsNotNew);
            _cancel = NewButton("_cancel", Resources.DraroDexEventsPageView_Cancel);
            // The flow runs right to left, so _cancel, added first, sits at the right edge with
            // _apply to its left.
            var buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_cancel);
            buttons.Controls.Add(_apply);
            // Column 0 takes all spare width for the fields; column 1 is auto-sized for the picker
            // buttons beside path and storage.
            _editor = new GarvanexTableLayoutPanel { Name = "_editor", Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 2, Padding = new Padding(12) };
            _editor.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _editor.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // Rows are path, quota, storage, writing mode, username and buttons, from top to
            // bottom. Only rows 0 and 2 have a button in the second column.
            _editor.Controls.Add(_path, 0, 0);
            _editor.Controls.Add(_selectDirectory, 1, 0);
            _editor.Controls.Add(_quota, 0, 1);
            _editor.Controls.Add(_storage, 0, 2);
            _editor.Controls.Add(_selectStorage, 1, 2);
            _editor.Controls.Add(_writingMode, 0, 3);
            _editor.Controls.Add(_username, 0, 4);
            _editor.Controls.Add(buttons, 0, 5);
            // The button row spans both columns, so the right-to-left flow aligns with the panel's
            // right edge.
            _editor.SetColumnSpan(buttons, 2);

            Controls.Add(_commands);
            Controls.Add(_editor);
            Name = "DirectoriesPageView";
            Size = new Size(560, 480);
            ViewModelType = typeof(DirectoriesPageViewModel);
        }

        private static GarvanexSimpleButton NewButton(string name, string text)
        {
            // Buttons size to their text.
            return new GarvanexSimpleButton { Name = name, Text = text, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
        }

        private static GarvanexTextBox NewTextBox(string name, string caption)
        {
            return new GarvanexTextBox { Name = name, Caption = caption, EditMaximumSize = new Size(380, 0), Dock = DockStyle.Top, AutoSize = true };
        }

        protected override void BindViewModel()
        {
            var viewModel = (DirectoriesPageViewModel)ViewModel;
            var table = viewModel.TableViewModel;
            var editor = viewModel.EditorViewModel;
            // The grid handler gets the whole table model while the grid itself shows only its
            // Items.
            _gridViewHandler.DataSource = table;
            _grid.DataSource = table.Items;
            ControlBindings.AddCommandBinding(_createLocal, table.CreateLocalDirectoryCommand);
            ControlBindings.AddCommandBinding(_createShared, table.CreateSharedDirectoryCommand);
            ControlBindings.AddCommandBinding(_delete, table.DeleteCommand);
            ControlBindings.AddCommandBinding(_moveUp, table.MoveUpCommand);
            ControlBindings.AddCommandBinding(_moveDown, table.MoveDownCommand);

            // The writing mode lookup is filled from editor.WritingModes before its EditValue is
            // bound to WritingMode further down.
            ControlBindings.BindLookupValues(_writingMode.LookUpEdit, editor.WritingModes, () => editor.WritingMode);
            // OnPropertyChanged pushes each edit into the editor model as it is typed, not only
            // when focus leaves the box.
            ControlBindings.AddBinding(_path.TextEdit, x => x.EditValue, editor, x => x.Path, DataSourceUpdateMode.OnPropertyChanged);
            // The path box is disabled whenever the editor says the path cannot be changed.
            ControlBindings.AddOneWayBinding(_path.TextEdit, x => x.Enabled, editor, x => x.IsPathEditable);
            ControlBindings.AddBinding(_quota.TextEdit, x => x.EditValue, editor, x => x.QuotaGB, DataSourceUpdateMode.OnPropertyChanged);
            // Storage id 0 shows as an empty box. Any other id is looked up in the main database
            // cache, and an id missing from the cache also shows as empty.
            ControlBindings.AddOneWayBinding(_storage.TextEdit, x => x.EditValue, editor, x => x.ServerStorageId,
                x => x == 0 ? string.Empty : Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.ServerStorage>(x, CentralServer.DatabaseType.Main)?.Title);
            ControlBindings.AddBinding(_writingMode.LookUpEdit, x => x.EditValue, editor, x => x.WritingMode, DataSourceUpdateMode.OnPropertyChanged);
            // The writing mode box is hidden unless the editor sets ShowWritingMode.
            ControlBindings.AddOneWayBinding(_writingMode, x => x.Visible, editor, x => x.ShowWritingMode);
            ControlBindings.AddBinding(_username.TextEdit, x => x.EditValue, editor, x => x.Username, DataSourceUpdateMode.OnPropertyChanged);
            // The username box is shown only for shared drives.
            ControlBindings.AddOneWayBinding(_username, x => x.Visible, editor, x => x.StorageDriveType, x => x == StorageDriveType.Shared);
            // With no directory chosen or being created, the whole editor is disabled.
            ControlBindings.AddOneWayBinding(_editor, x => x.Enabled, editor, x => x.HasItem);
            // The apply button's caption changes with IsNew, using separate texts for a new
            // directory and an existing one.
            ControlBindings.AddOneWayBinding(_apply, x => x.Text, editor, x => x.IsNew,
                x => x ? Resources.DirectoryEditorView_AddButtonText_IsNew : Resources.DirectoryEditorView_AddButtonText_IsNotNew);
            ControlBindings.AddCommandBinding(_selectDirectory, editor.SelectDirectoryCommand);
            ControlBindings.AddCommandBinding(_selectStorage, editor.ChangeServerStorageCommand);
            ControlBindings.AddCommandBinding(_apply, editor.ApplyCommand);
            ControlBindings.AddCommandBinding(_cancel, editor.CancelCommand);
            // The editor model gets the on-screen captions for Path and QuotaGB, keyed by property
            // name.
            editor.FieldNames[nameof(DirectoryEditorViewModel.Path)] = _path.Caption;
            editor.FieldNames[nameof(DirectoryEditorViewModel.QuotaGB)] = _quota.Caption;
            // The error manager takes the editor as its data source, so only the editor's
            // validation errors are shown, not the table's.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = editor });
        }
    }
}

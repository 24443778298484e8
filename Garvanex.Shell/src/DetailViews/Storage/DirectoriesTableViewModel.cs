/*
 * Shows and edits the ordered list of recording directories for one server in an editable table.
 * Load copies the given directory data into row items and attaches recording disk information
 * fetched over the connection. After that, every list change rebuilds the tracked _dirs list and
 * revalidates every row, and the combined errors are cached for ValidateLocalCore. The create
 * commands build a new StorageDirectory and give the new row to the parent's editor instead of
 * adding it to Items here. The move and delete commands act on Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garvanex.Data;
using Garvanex.Data.CyberSecurity;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
  public class DirectoriesTableViewModel : ChangeableViewModel, ISearchable, ISelectItems<DirectoriesTableItem>, ISelectItems, ICurrent, IDeleteItems
  {
    private DirectoriesTableItem _current;

    private readonly UiBindingList<DirectoriesTableItem> _items = new UiBindingList<DirectoriesTableItem>();

    private readonly Validator<DirectoriesTableItem> _validator = new Validator<DirectoriesTableItem>();

    /// <summary>
    /// Recording disk information from the last Load. It stays null until then, and it also stays
    /// null if the server returned none.
    /// </summary>
    private List<CentralServer.RecordingDiskInformation> _infos;

    private CentralServer.Server _server;

    /// <summary>
    /// The change tracker compares this list, so Items_ListChanged replacing it after any add,
    /// remove or move is what marks the table as changed.
    /// </summary>
    [TrackChanges(typeof(EqualityComparer))]
    private IList<StorageDirectoryData> _dirs;

    private IList<DirectoriesTableItem> _selectedItems = Array.Empty<DirectoriesTableItem>();

    private ValidationResult _validationResult = new ValidationResult();

    public DirectoriesTableViewModel(DirectoriesPageViewModel parent)
    {
      Parent = parent;
      // A row passes when the full directory encryption setting is known to be absent, or when its
      // cipher is nonzero. If the settings or their Items are null, the comparison with false is
      // false, so a nonzero cipher is then required.
      _validator.AddRule(x => x.Path, x => Globals.CurrentCyberSecuritySettings?.Items?.Contains(CyberSecurityId.DirectoryFullEncryption) == false || x.Directory.EncryptionCipher != 0, x => Resources.CyberSecurity_ServerStorageEncryption_Message2);
      DeleteCommand = new HardCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
      MoveUpCommand = new HardCommand(ExecuteMoveUpCommand, CanExecuteMoveUpCommand);
      MoveDownCommand = new HardCommand(ExecuteMoveDownCommand, CanExecuteMoveDownCommand);
      CreateSharedDirectoryCommand = new HardCommand(ExecuteCreateSharedDirectoryCommand, CanExecuteCreateSharedDirectoryCommand);
      CreateLocalDirectoryCommand = new HardCommand(ExecuteCreateLocalDirectoryCommand, CanExecuteCreateLocalDirectoryCommand);
      // When the grandparent's storages change, every row is re-bound so that values shown from
      // storage data refresh.
      Parent.Parent.StoragesChanged += Parent_StoragesChanged;
      Items.ListChanged += Items_ListChanged;
    }

    public ICommand CreateLocalDirectoryCommand { get; }

    public ICommand CreateSharedDirectoryCommand { get; }

    public DirectoriesTableItem Current
    {
      get => _current;
      set
      {
        // State is updated and CurrentChanged is raised only when the value actually differs.
        if (PropertyChangedNotifier.SetField(ref _current, value))
        {
          UpdateState();
          OnCurrentChanged();
        }
      }
    }

    public ICommand DeleteCommand { get; }

    public BindingList<DirectoriesTableItem> Items => _items;

    public ICommand MoveDownCommand { get; }

    public ICommand MoveUpCommand { get; }

    public DirectoriesPageViewModel Parent { get; }

    object ICurrent.Current
    {
      get => Current;
      set => Current = (DirectoriesTableItem)value;
    }

    public event EventHandler CurrentChanged;

    public event EventHandler<DeleteEventArgs> Deleted;

    public void Search(string criteria)
    {
    }

    void ISelectItems.SetSelectedItems(IList items)
    {
      // A non-generic list is copied into a typed array, and a null list stays null, which
      // SetSelectedItems turns into an empty selection.
      SetSelectedItems(items as IList<DirectoriesTableItem> ?? items?.Cast<DirectoriesTableItem>().ToArray());
    }

    IList ISelectItems.GetSelectedItems() => (IList)GetSelectedItems();

    public IList<DirectoriesTableItem> GetSelectedItems() => _selectedItems;

    public void SetSelectedItems(IList<DirectoriesTableItem> items)
    {
      _selectedItems = items ?? Array.Empty<DirectoriesTableItem>();
      OnSelectedItemsChanged();
      Update();
    }

    public event EventHandler SelectedItemsChanged;

    /// <summary>
    /// Returns the disks whose path exactly equals no row's directory path. It returns an empty
    /// list before Load has fetched any disk information.
    /// </summary>
    public IList<CentralServer.RecordingDiskInformation> GetAvailableLocalDirectories()
    {
      var list = new List<CentralServer.RecordingDiskInformation>();
      if (_infos == null)
      {
        return list;
      }

      foreach (var info in _infos)
      {
        if (Items.FirstOrDefault(x => x.Directory.Path == info.Path) == null)
        {
          list.Add(info);
        }
      }

      return list;
    }

    public void Load(GarvanexConnection connection, CentralServer.Server server, IList<StorageDirectoryData> dirs)
    {
      _server = server;
      _dirs = dirs;
      // Events are suspended while the rows are rebuilt, so Items_ListChanged does not revalidate
      // once per added row. ResetChanges then makes the loaded state the unchanged baseline.
      using (Items.SuspendListChangedEvents(true))
      {
        Items.Clear();

        foreach (var dir in dirs)
        {
          var item = new DirectoriesTableItem(dir, _validator) { DirectoryData = dir };
          Items.Add(item);
        }

        UpdateRecordingInfo(connection);
      }

      ResetChanges();
      UpdateState();
    }

    /// <summary>
    /// Returns the result cached by the last completed UpdateErrors run instead of validating here.
    /// </summary>
    protected override ValidationResult ValidateLocalCore() => _validationResult;

    protected virtual void OnCurrentChanged()
    {
      CurrentChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnDeleted(DeleteEventArgs e)
    {
      Deleted?.Invoke(this, e);
    }

    protected virtual void OnSelectedItemsChanged()
    {
      SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
    }

    private bool CanExecuteCreateLocalDirectoryCommand() => GetAvailableLocalDirectories().Any();

    private bool CanExecuteCreateSharedDirectoryCommand() => true;

    private bool CanExecuteDeleteCommand() => _current != null;

    private bool CanExecuteMoveDownCommand()
    {
      // Moving down is blocked for the last row, so MoveItem never inserts past the end.
      return _current != null && Items.LastOrDefault() != _current;
    }

    private bool CanExecuteMoveUpCommand()
    {
      return Current != null && Items.FirstOrDefault() != Current;
    }

    private void ExecuteCreateLocalDirectoryCommand()
    {
      var localDir = GetAvailableLocalDirectories();
      // With several candidates, the last one becomes the preselected entry in the selector. With
      // exactly one candidate, it is used directly without a dialog.
      var firstLocalDir = localDir.LastOrDefault();
      if (firstLocalDir == null)
      {
        return;
      }

      if (localDir.Count > 1)
      {
        var locals = localDir.Select(x => new LocalDirectoryInfo(x)).ToList();
        var vm = new SingleItemSelectorViewModel<LocalDirectoryInfo>(locals, null)
        {
          Current = locals.FirstOrDefault(x => x.Path == firstLocalDir.Path)
        };
        using var dialog = new ViewWrapper();
        dialog.View = new LocalDirectorySelectorView { ViewModel = vm, TableCaption = Resources.DirectoryEditorViewModel_Available_directories }; 
        dialog.ViewHeaderControlMode = Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Container;
        // Cancelling the dialog, or confirming with nothing selected, creates no directory.
        if (dialog.ShowDialogView() && vm.Current != null)
        {
          firstLocalDir = vm.Current.RecordingDiskInformation;
        }
        else
        {
          return;
        }
      }

      // The quota is 90% of the disk, truncated to an int: a 1001 MB disk gives 900.9, which
      // becomes 900. PriorityIndex puts the new row after the existing ones: with 3 rows it gets
      // 4.
      var dir = new CentralServer.StorageDirectory
      {
        Path = firstLocalDir.Path,
        StorageId = 0,
        QuotaSpace = (int)(firstLocalDir.TotalSpaceMB * 0.9),
        Id = Globals.CurrentSession.IdGenerator.GetNextId(),
        PriorityIndex = Items.Count + 1,
      };

      var d = new DirectoriesTableItem(null, _validator)
        { DirectoryData = StorageDirectoryData.CreateNew(StorageDriveType.Local, dir), IsNew = true, RecordingDiskInfo = firstLocalDir};
      // The new item is not added to Items here. It becomes the editor's current item, and IsNew
      // marks it as unsaved.
      Parent.EditorViewModel.TableItem = d;

    }

    private void ExecuteCreateSharedDirectoryCommand()
    {
      // The default share path is built from a fixed server and share prefix plus the parent's
      // DefaultPath. The quota is 20 * 1024 = 20480.
      var dir = new CentralServer.StorageDirectory
      {
        Path = Path.GetFullPath($@"\\Server\Share\{Parent.DefaultPath}"),
        StorageId = 0,
        QuotaSpace = 20 * 1024,
        Id = Globals.CurrentSession.IdGenerator.GetNextId(),
        PriorityIndex = Items.Count + 1,
      };

      var d = new DirectoriesTableItem(null, _validator)
      { DirectoryData = StorageDirectoryData.CreateNew(StorageDriveType.Shared, dir), IsNew = true};
      Parent.EditorViewModel.TableItem = d;
    }

    private void ExecuteDeleteCommand()
    {
      // Confirmation is asked for only when the directory existed before and had encryption
      // enabled. New rows, whose OriginalDirectory is null, are removed without asking.
      if (_current.DirectoryData.OriginalDirectory != null && _current.DirectoryData.OriginalDirectory.IsEncryptionEnabled)
      {
        if (DialogUtils.ShowConfirmation(Resources.DirectoriesTableViewModel_DeleteEncryptedDirectoryQuestion, Resources.DirectoriesTableViewModel_DeleteEncryptedDirectoryDescription, Resources.Dialog_Caption_Confirmation, System.Windows.Forms.MessageBoxIcon.Question, null) != System.Windows.Forms.DialogResult.Yes)
        {
          return;
        }
      }

      Items.Remove(_current);
    }

    private void ExecuteMoveDownCommand()
    {
      MoveItem(1);
    }

    private void ExecuteMoveUpCommand()
    {
      MoveItem(-1);
    }

    private void Items_ListChanged(object sender, ListChangedEventArgs e)
    {
      // Rows with no DirectoryData or no Directory are left out of the tracked list.
      _dirs = Items.Select(x => x.DirectoryData).Where(x => x?.Directory != null).ToArray();
      UpdateErrors();
    }

    private void MoveItem(int delta)
    {
      // CanExecuteMoveUpCommand and CanExecuteMoveDownCommand keep index + delta inside the list.
      // For example, Current at index 2 with delta -1 is removed from 2, reinserted at 1, and then
      // rows 1 and 2 are reset so both refresh.
      var index = Items.IndexOf(_current);
      var item = Items[index];
      using (Items.SuspendListChangedEvents(false))
      {
        Items.RemoveAt(index);
        Items.Insert(index + delta, item);
      }

      Items.ResetItem(index);
      Items.ResetItem(index + delta);
      UpdateState();
    }

    private void Parent_StoragesChanged(object sender, EventArgs e)
    {
      Items.ResetBindings();
    }

    private async Task UpdateErrors()
    {
      // Yielding moves the validation after the current ListChanged handler returns. The caller
      // does not await this method.
      await Task.Yield();

      var allErrors = new List<ValidationError>();
      // A snapshot of the rows is iterated, so list changes made during validation do not disturb
      // the loop.
      foreach (var item in Items.ToArray())
      {
        item.Validate();
        var result = item.ValidationResult;
        if (result != null)
        {
          allErrors.AddRange(result.ValidationErrors);
        }
      }

      _validationResult = new ValidationResult(allErrors);
      Update();
    }

    private void UpdateRecordingInfo(GarvanexConnection connection)
    {
      _infos = connection.DataManager.Do(x => x.GetRecordingDiskInformation());
      if (_infos == null)
      {
        return;
      }

      using (Items.SuspendListChangedEvents(true))
      {
        foreach (var info in _infos)
        {
          // Rows are matched by drive root, and only the first matching row gets the info. For
          // example, with "D:\Rec1" and "D:\Rec2" both under "D:\", only Rec1 receives the D: disk
          // information.
          var item = Items.FirstOrDefault(x => Path.GetPathRoot(x.Directory.Path) == Path.GetPathRoot(info.Path));

          if (item != null)
          {
            item.RecordingDiskInfo = info;
          }
        }
      }
    }
  }
}

/*
 * Shows the doors, security partitions, zones and outputs that belong to one access-control
 * configuration as a table of group rows and item rows. Load stores the configuration and then
 * runs the reload command. That command fetches the four object types from the server, keeps those
 * whose AccessControlId matches this configuration, and rebuilds ItemsTable on the UI thread.
 * Changing the current row replaces EditorViewModel, whose setter moves the Saved and Cancelled
 * subscriptions from the old editor to the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems.Editors;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems;
using System.Linq;
using Garvanex.Shell.Helpers;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems;

public class AccessControlItemsPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
{
    /// <summary>
    /// Set by Load; CanExecuteReloadConfigurationCommand and the reload itself dereference it, so
    /// Load must run before the command is evaluated.
    /// </summary>
    private CentralServer.AccessControlConfig _accessControl;
    private object _editorViewModel;
    /// <summary>
    /// True while a reload request is running; CanExecuteReloadConfigurationCommand uses it to
    /// refuse a second reload.
    /// </summary>
    private bool _isBusy;

    public AccessControlItemsPageViewModel()
    {
        ReloadConfigurationCommand = new HardCommand(ExecuteReloadConfigurationCommand, CanExecuteReloadConfigurationCommand);
        ItemsTable.CurrentChanged += ItemsTable_CurrentChanged;
    }

    public ItemsTable ItemsTable { get; } = new ItemsTable();

    [NotifyPropertyChanged(false)]
    public object EditorViewModel
    {
        get => _editorViewModel;

        private set
        {
            if (_editorViewModel == value) return;

            // Detaching from the previous editor first means a replaced editor's Saved or
            // Cancelled no longer reaches this page.
            if (_editorViewModel is IItemEditorViewModel old)
            {
                old.Saved -= ItemEditorViewModel_Saved;
                old.Cancelled -= ItemEditorViewModel_Cancelled;
            }

            _editorViewModel = value;

            if (_editorViewModel is IItemEditorViewModel vm)
            {
                vm.Saved += ItemEditorViewModel_Saved;
                vm.Cancelled += ItemEditorViewModel_Cancelled;
            }
        }
    }

    [NotifyPropertyChanged(false)]
    public bool IsDataLoaded { get; private set; }

    public ICommand ReloadConfigurationCommand { get; }

    [NotifyPropertyChanged(false)]
    public string Warning { get; private set; }

    #region ICSObjectPageViewModel Implementation

    public void Load(ICSObject resource, ObjectResult response)
    {
        // The cast throws InvalidCastException if the resource is some other object type.
        _accessControl = (CentralServer.AccessControlConfig)resource;

        ResetChanges();
        Update();

        IsDataLoaded = true;

        ReloadConfigurationCommand.Execute();
    }

    public void Save(ICSObject resource, UpdateRequest request)
    {
        var accessControl = (CentralServer.AccessControlConfig)resource;
    }

    #endregion

    private bool CanExecuteReloadConfigurationCommand()
    {
        // Reload is refused while a fetch runs and for a configuration that IsNew reports as new.
        return !_isBusy && !_accessControl.IsNew();
    }

    private async void ExecuteReloadConfigurationCommand()
    {
        // The Id is captured before the await, so RecreateItems filters by the configuration that
        // was current when this reload started.
        var accessControlId = _accessControl.Id;

        ShowWaitingCursor(true);
        MultipleTasksCancellationTokenSet.Get(CancellationTokenSourceId).Restart();

        // A reload ended by cancellation lands in the empty OperationCanceledException branch,
        // leaving the previous Warning and table as they were.
        try
        {
            _isBusy = true;
            // Update runs after the busy flag is set, so state derived from it reflects the
            // running fetch.
            Update();

            var response = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetObjects(new ObjectRequestEx { Resources = { _accessControl }, ObjectTypes = { CSObjectTypes.DoorConfig, CSObjectTypes.SecurityPartitionConfig, CSObjectTypes.SecurityZoneConfig, CSObjectTypes.SecurityOutputConfig } }));
            // RecreateItems replaces the table's rows, so it is run synchronously on the UI
            // thread; Warning is cleared only after it finished.
            DxThreadHelper.InvokeSync(() => RecreateItems(response, accessControlId));
            Warning = null;
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Any other failure becomes the warning text instead of escaping the async void
            // method, where no caller could catch it.
            Warning = ex.Message;
        }
        finally
        {
            // Runs on success, failure and cancellation alike, so the busy flag and waiting cursor
            // are always reset.
            _isBusy = false;
            Update();

            ShowWaitingCursor(false);
        }
    }

    private object GetEditorModel(Item item)
    {
        return null;
    }

    private void ItemEditorViewModel_Cancelled(object sender, EventArgs e)
    {
        object editorModel = GetEditorModel(ItemsTable.Current);

        EditorViewModel = editorModel;
        this.UpdateState();
    }

    private void ItemEditorViewModel_Saved(object sender, EventArgs e)
    {
        // The sender is the editor that raised Saved; if its item is not in the table yet, it is
        // appended before being made current.
        Item item = ((IItemEditorViewModel)sender).Item;

        if (!ItemsTable.Items.Contains(item)) ItemsTable.Items.Add(item);

        item.Update();

        ItemsTable.Current = item;

        this.UpdateState();
    }

    private void ItemsTable_CurrentChanged(object sender, EventArgs e)
    {
        object editorModel = GetEditorModel(ItemsTable.Current);

        EditorViewModel = editorModel;
        this.UpdateState();
    }

    /// <summary>
    /// Group rows get the Id "Group:&lt;type&gt;" and resource rows "Resource:&lt;id&gt;" with
    /// ParentId set to their group's Id. Add skips any Id already seen, so a row that repeats an
    /// earlier Id is listed once.
    /// </summary>
    private void RecreateItems(IReadOnlyEntitySet response, int resourceId)
    {
        var items = new List<Item>();
        var dictionary = new Dictionary<string, Item>();

        var doorConfigs = response.GetReadOnlyEntityMap<CentralServer.DoorConfig>().Values.Where(x => x.AccessControlId == resourceId).ToArray();
        var securityOutputConfigs = response.GetReadOnlyEntityMap<SecurityOutputConfig>().Values.Where(x => x.AccessControlId == resourceId).ToArray();
        var securityZoneConfigs = response.GetReadOnlyEntityMap<SecurityZoneConfig>().Values.Where(x => x.AccessControlId == resourceId).ToArray();
        var partitionConfigs = response.GetReadOnlyEntityMap<SecurityPartitionConfig>().Values.Where(x => x.AccessControlId == resourceId).ToArray();

        // The call order fixes the row order: doors, partitions, zones, then outputs; a type with
        // no matching resources gets no group row.
        if (doorConfigs.Length > 0) Import(doorConfigs);
        if (partitionConfigs.Length > 0) Import(partitionConfigs);
        if (securityZoneConfigs.Length > 0) Import(securityZoneConfigs);
        if (securityOutputConfigs.Length > 0) Import(securityOutputConfigs);


        void Import<T>(IList<T> resources) where T : IResource
        {
            var info = ServerModelHelpers.GetCsObjectInfo(typeof(T));

            var groupId = $"Group:{info.CsObjectType}";

            // The group row is looked up before it is created, so each type has a single group
            // row.
            if (!dictionary.TryGetValue(groupId, out var groupItem)) Add(groupItem = new Item.GroupItem(ImageType.Folder, info.TableName, groupId, this));

            foreach (T resource in resources)
            {
                var item = new Item.SecurityConfigItem(resource, this) { ParentId = groupItem.Id };
                Add(item);
            }
        }

        // Returns false and skips the item when its Id is already present. For example, two
        // resources whose Id is 7 both map to "Resource:7", and only the first is kept.
        bool Add(Item item)
        {
            if (dictionary.ContainsKey(item.Id)) return false;

            items.Add(item);
            dictionary[item.Id] = item;
            return true;
        }

        // The finished list is handed over in one Reset after all imports, replacing the previous
        // rows.
        ItemsTable.Items.Reset(items);
    }
}

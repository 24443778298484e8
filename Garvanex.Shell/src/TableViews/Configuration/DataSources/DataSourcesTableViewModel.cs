/*
 * Lists the data sources, data source profiles and time-series databases held on the server as one
 * table, with create, copy, edit, import, export and delete actions and filters by type and
 * enabled state. GetResourceData fetches the server content and reuses the last built rows when
 * that content has not changed. Export shows a dialog to choose a profile and/or its linked
 * database, clones the chosen cached objects and writes them to a JSON file. Import reads such a
 * file and lets the user choose which objects to keep. Prepare then gives them new ids, folder and
 * unique titles, one update request sends them, and the table refreshes and focuses the new
 * object.
 */
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport;
using Garvanex.Shell.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources;

[Id("{FE391FE7-869B-4B69-BB77-0C058F8E3E4F}")]
public class DataSourcesTableViewModel : ConfigurationResourceTableViewModel<DataSourcesTableItem>
{
    /// <summary>
    /// Last built row list together with the server content it came from; reused while the content
    /// matches and cleared when a fetch returns null.
    /// </summary>
    private ItemsSnapshot? _lastResult = null;
    
    /// <summary>
    /// Registers every action and filter; the view as a whole is enabled only when the session's
    /// feature set contains PosData.
    /// </summary>
    public DataSourcesTableViewModel() : base(true, true)
    {
        // The restriction limits this create action to the DataSource object type; the database
        // create action below is also marked IsDefault.
        Actions.Add(new UserAction(ExecuteCreateNewDataSourceCommand, CanExecuteCreateNewDataSourceCommand)
        {
            Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.DataSource).NewItemCommandTitle,
            ActionType = UserActionType.Create,
            IsDefault = true,
            Restrictions =
            {
                new ObjectTypesRestriction(CSObjectTypes.DataSource),
            },
        });

        Actions.Add(new UserAction(ExecuteCreateNewDataSourceProfileCommand, CanExecuteCreateNewDataSourceProfileCommand)
        {
            Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.DataSourceProfile).NewItemCommandTitle,
            ActionType = UserActionType.Create,
            Restrictions =
            {
                new ObjectTypesRestriction(CSObjectTypes.DataSourceProfile),
            },
        });

        Actions.Add(new UserAction(ExecuteCreateNewDatabaseCommand, CanExecuteCreateNewDatabaseCommand)
        {
            Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.TimeSeriesDatabase).NewItemCommandTitle,
            ActionType = UserActionType.Create,
            IsDefault = true,
            Restrictions =
            {
                new ObjectTypesRestriction(CSObjectTypes.TimeSeriesDatabase),
            },
        });

        AddDefaultCopyAction();
        AddDefaultEditAction();

        // Import does not depend on the selection, since CanExecuteImportCommand always returns
        // true.
        Actions.Add(new UserAction(ExecuteImportCommand, CanExecuteImportCommand)
        {
            Text = "Import",
            ActionType = UserActionType.Create,
            BindingOption = BindingOptions.SingleSelection,
            Restrictions =
            {
                new ObjectTypesRestriction(CSObjectTypes.DataSource),
            },
        });

        Actions.Add(new UserAction(ExecuteExportCommand, CanExecuteExportCommand)
        {
            Text = "Export",
            ActionType = UserActionType.Other,
            BindingOption = BindingOptions.SingleSelection,
            Group = "ImportExport",
            Restrictions =
            {
                new ObjectTypesRestriction(CSObjectTypes.DataSource),
            },
        });

        Actions.Add(new UserAction(ExecuteDeleteSelectedCommand, CanExecuteDeleteSelectedCommand)
        {
            ActionType = UserActionType.Delete,
        });

        // Each filter counts the rows its predicate accepts, and ComposeText formats that count
        // into the filter's label.
        Filters.Add(new TableFilter<DataSourcesTableItem>
        {
            GetIsVisible = x => x.ItemType == ResourceType.DataSource,
            ComposeText = count => string.Format(Resources.DataSourcesTableViewModel_Filters_DataSource_Format, count),
        });

        Filters.Add(new TableFilter<DataSourcesTableItem>
        {
            GetIsVisible = x => x.ItemType == ResourceType.DataSourceProfile,
            ComposeText = count => string.Format(Resources.DataSourcesTableViewModel_Filters_DataSourceProfile_Format, count),
        });

        // ItemType is a ResourceType, so database rows are matched by comparing its integer value
        // with the CSObjectTypes value.
        Filters.Add(new TableFilter<DataSourcesTableItem>
        {
            GetIsVisible = x => (int)x.ItemType == (int)CSObjectTypes.TimeSeriesDatabase,
            ComposeText = count => string.Format(Resources.DataSourcesTableViewModel_Filters_Database_Format, count),
        });

        // The enabled and disabled filters test only DataSource rows, so profiles and databases
        // count in neither.
        Filters.Add(new TableFilter<DataSourcesTableItem>
        {
            GetIsVisible = x => x.Resource.Type == ResourceType.DataSource && ((DataSource)x.Resource).IsEnabled,
            ComposeText = count => string.Format(Resources.DataSourcesTableViewModel_Filters_IsEnabled_Format, count),
        });

        Filters.Add(new TableFilter<DataSourcesTableItem>
        {
            GetIsVisible = x => x.Resource.Type == ResourceType.DataSource && !((DataSource)x.Resource).IsEnabled,
            ComposeText = count => string.Format(Resources.DataSourcesTableViewModel_Filters_IsDisabled_Format, count),
        });
        
        IsEnabled = Globals.Features.Contains(Feature.PosData);
    }

    /// <summary>
    /// Builds one row per data source, profile and database, sorts the rows and caches them;
    /// returns null when the fetch yields nothing.
    /// </summary>
    protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
    {
        var contentSet = await GetServerDataAsync(new List<CSObjectTypes>
        {
            CSObjectTypes.DataSourceProfile,
            CSObjectTypes.DataSource,
            CSObjectTypes.Folder,
            CSObjectTypes.TimeSeriesDatabase,
            CSObjectTypes.StorageLocation
        }, cancellationToken);

        // Read before the null check, so a failed fetch still clears the cache below.
        var cachedItemSet = _lastResult;

        if (contentSet == null)
        {
            _lastResult = null;
            return null;
        }
        
        // When the snapshot matches the new content, the cached sorted rows are returned with
        // HasChanges false and no new rows are built.
        if (cachedItemSet != null && cachedItemSet.Match(contentSet))
        {
            return new GetDataResponse(cachedItemSet.Items)
            {
                IsSorted = true,
                HasChanges = false,
            };
        }

        // Folders and storage locations are fetched with the rest but get no rows of their own.
        var dataSources = contentSet.GetReadOnlyEntityMap<DataSource>();
        var dataSourceProfiles = contentSet.GetReadOnlyEntityMap<DataSourceProfile>();
        var timeSeriesDatabases = contentSet.GetReadOnlyEntityMap<TimeSeriesDatabase>();
        var items = new List<DataSourcesTableItem>();

        items.AddRange(dataSources.Select(x => new DataSourcesTableItem(x.Value)));
        items.AddRange(dataSourceProfiles.Select(x => new DataSourcesTableItem(x.Value)));
        items.AddRange(timeSeriesDatabases.Select(x => new DataSourcesTableItem(x.Value)));

        // The snapshot stores the list after sorting, so a later cache hit can also report
        // IsSorted.
        Sort(ref items);
        _lastResult = new ItemsSnapshot(contentSet, items);

        return new GetDataResponse(items) { IsSorted = true };
    }

    private bool CanExecuteCreateNewDatabaseCommand()
    {
        return true;
    }

    private bool CanExecuteCreateNewDataSourceCommand()
    {
        return true;
    }

    private bool CanExecuteCreateNewDataSourceProfileCommand()
    {
        return true;
    }

    /// <summary>
    /// Export is enabled only for exactly one selected row that is a profile or a database; data
    /// source rows and multiple selections disable it.
    /// </summary>
    private bool CanExecuteExportCommand()
    {
        var selectedItems = GetSelectedItems().ToArray();
        if (selectedItems.Length != 1)
            return false;

        var ds = selectedItems.First();

        if (ds.ObjectType != CSObjectTypes.DataSourceProfile && ds.ObjectType != CSObjectTypes.TimeSeriesDatabase)
            return false;

        return true;
    }

    private bool CanExecuteImportCommand()
    {
        return true;
    }

    private void ExecuteCreateNewDatabaseCommand()
    {
        var result = Utils.CreateResource<TimeSeriesDatabase>(new ResourceContext
        {
            ParentGroup = Context.ParentGroup,
        });

        ProcessResult(result);
    }

    private void ExecuteCreateNewDataSourceCommand()
    {
        var result = Utils.CreateResource<DataSource>(new ResourceContext
        {
            ParentGroup = Context.ParentGroup,
        });

        ProcessResult(result);
    }

    private void ExecuteCreateNewDataSourceProfileCommand()
    {
        var result = Utils.CreateResource<DataSourceProfile>(new ResourceContext
        {
            ParentGroup = Context.ParentGroup,
        });

        ProcessResult(result);
    }

    private void ExecuteExportCommand()
    {
        var selectedItems = GetSelectedItems().ToArray();
        if (selectedItems.Length != 1)
            return;

        var ds = selectedItems.First();

        var objectsToExport = new List<ICSObject>();
        // Any other object type leaves the export list empty, and the method returns at the Any
        // check.
        switch (ds.CsObject)
        {
            case TimeSeriesDatabase timeSeriesDatabase:
                var timeSeriesDbModel = new ImportExportDialogViewModel
                {
                    Caption = "Export",
                    Heading = "Export"
                };
                // A null profile is passed, so the dialog has only the database to offer.
                timeSeriesDbModel.SetItems(null, timeSeriesDatabase);
                using (var view = new ImportExportView())
                {
                    view.ViewModel = timeSeriesDbModel;
                    // A dialog result other than true, such as a cancel, ends the export before
                    // any file is written.
                    if (DialogUtils.ShowDialogView(view, null) != true)
                        return;

                    if (timeSeriesDbModel.IsDatabaseSelected)
                    {
                        // Exports a clone of the cached config copy looked up by the row's id, not
                        // the row's own object.
                        var db = Globals.CurrentSession.DataReader.GetCachedItem<TimeSeriesDatabase>(ds.Id, DatabaseType.Config).CloneEx();
                        objectsToExport.Add(db);
                    }
                }
                break;
            case DataSourceProfile dataSourceProfile:
                var model = new ImportExportDialogViewModel
                {
                    Caption = "Export",
                    Heading = "Export"
                };
                // A DatabaseId of 0 means the profile has no linked database, and the dialog then
                // gets null.
                var database = dataSourceProfile.DatabaseId == 0
                             ? null
                             : Globals.CurrentSession.DataReader.GetCachedItem<TimeSeriesDatabase>(dataSourceProfile.DatabaseId, DatabaseType.Config);
                model.SetItems(dataSourceProfile, database);
                using (var view = new ImportExportView())
                {
                    view.ViewModel = model;
                    if (DialogUtils.ShowDialogView(view, null) != true)
                        return;

                    if (model.IsDataSourceSelected)
                    {
                        var clone = dataSourceProfile.CloneEx();
                        objectsToExport.Add(clone);
                    }

                    // The database is added only when the profile links one and the user kept it
                    // selected; the profile, if chosen, is added first.
                    if (dataSourceProfile.DatabaseId != 0 && model.IsDatabaseSelected)
                    {
                        var db = Globals.CurrentSession.DataReader.GetCachedItem<TimeSeriesDatabase>(dataSourceProfile.DatabaseId, DatabaseType.Config).CloneEx();
                        objectsToExport.Add(db);
                    }
                }
                break;
        }

        if (objectsToExport.Any() == false)
            return;

        var fileDialog = new SaveFileDialog
        {
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            Filter = Resources.FileOpen_Filter_JSON,
            FilterIndex = 1,
            FileName = ((IResource)objectsToExport.First()).Title + ".json",
            OverwritePrompt = true,
        };

        if (fileDialog.ShowDialog() != DialogResult.OK)
            return;

        var filePath = fileDialog.FileName;
        // The whole list is serialized into one JSON string; the save dialog has already asked
        // before an existing file is overwritten.
        var file = Helpers.SerializeConfigurationExport(objectsToExport);
        File.WriteAllText(filePath, file);
    }

    /// <summary>
    /// The dialogs and the update run synchronously; only the refresh is awaited, before the new
    /// row is focused.
    /// </summary>
    private async void ExecuteImportCommand()
    {
        var fileDialog = new OpenFileDialog
        {
            Title = Resources.FileOpen_JSON_file,
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            Filter = Resources.FileOpen_Filter_JSON,
            FilterIndex = 1,
            CheckFileExists = true,
        };

        if (fileDialog.ShowDialog() != DialogResult.OK)
            return;

        var filePath = fileDialog.FileName;

        // Checks again that the file exists after the dialog closes.
        if (!File.Exists(filePath))
            return;
        
        if (Helpers.TryDeserializeConfigurationExport(File.ReadAllText(filePath), out var importedObjects) == false)
        {
            DialogUtils.ShowWarning("Failed to parse configuration.");
            return;
        }

        // Only the first profile and the first database in the file are used; any further objects
        // are ignored.
        var dataSourceProfile = importedObjects.OfType<DataSourceProfile>().FirstOrDefault();
        var timeSeriesDatabase = importedObjects.OfType<TimeSeriesDatabase>().FirstOrDefault();
        var model = new ImportExportDialogViewModel
        {
            Caption = "Import",
            Heading = "Import"
        };
        model.SetItems(dataSourceProfile, timeSeriesDatabase);
        
        using var view = new ImportExportView
        {
            ViewModel = model,
        };

        if (DialogUtils.ShowDialogView(view, null) != true)
            return;

        // An object the user deselected is dropped here, so it is neither prepared nor sent; with
        // both dropped nothing happens.
        if (!model.IsDataSourceSelected)
            dataSourceProfile = null;
        if (!model.IsDatabaseSelected)
            timeSeriesDatabase = null;
        if (dataSourceProfile == null && timeSeriesDatabase == null)
            return;

        // Must run before the request is built, because it assigns the new ids and relinks the
        // profile to the imported database.
        Prepare(dataSourceProfile, timeSeriesDatabase);

        // The request lists the database before the profile.
        var request = new UpdateRequest();
        if (timeSeriesDatabase != null)
            request.UpdateRequestObjects.Add(timeSeriesDatabase.ToUpdateRequestObject());
        if (dataSourceProfile != null)
            request.UpdateRequestObjects.Add(dataSourceProfile.ToUpdateRequestObject());

        // A null result or a non-zero ErrorCode ends the import silently, without a refresh.
        var result = Utils.UpdateObjects(request);
        if (result == null || result.ErrorCode != 0)
            return;
        
        // The focus target is the profile when one was imported, otherwise the database. Map turns
        // its local id into the server id, and a missing entry leaves serverId 0, so nothing is
        // focused.
        var objectId = dataSourceProfile?.Id ?? timeSeriesDatabase!.Id;
        result.Map.TryGetValue(objectId, out var serverId);

        await RefreshAsync();
        
        if (serverId != 0)
            SetFocusedItemTask(serverId);
    }
    
    /// <summary>
    /// Gives the imported objects fresh ids from the session generator and puts them in the default
    /// folder. The database also gets a new SystemId and starts disabled. The profile is relinked
    /// to the new database, and both get titles checked against the existing items.
    /// </summary>
    private void Prepare(DataSourceProfile? dataSourceProfile, TimeSeriesDatabase? timeSeriesDatabase)
    {
        if (timeSeriesDatabase != null)
        {
            timeSeriesDatabase.Id = Globals.CurrentSession.IdGenerator.GetNextId();
            timeSeriesDatabase.FolderId = Globals.CurrentSession.DefaultFolderId;
            timeSeriesDatabase.SystemId = Guid.NewGuid().ToString("N");
            timeSeriesDatabase.IsEnabled = false;
        }
            
        if (dataSourceProfile != null)
        {
            dataSourceProfile.Id = Globals.CurrentSession.IdGenerator.GetNextId();
            dataSourceProfile.FolderId = Globals.CurrentSession.DefaultFolderId;
            // If the file's profile pointed at database 17 and that database is imported with new
            // id 905, DatabaseId becomes 905; if the database was deselected it becomes 0.
            dataSourceProfile.DatabaseId = timeSeriesDatabase?.Id ?? 0;
        }
            
        // The naming helper works on a deep copy of the cached databases and profiles. Each
        // imported object is added to it before its title is updated, so the second title also
        // sees the first object.
        var items = Globals.CurrentSession.DataReader.DeepCopyCache(new[] { CSObjectTypes.TimeSeriesDatabase, CSObjectTypes.DataSourceProfile });
        var namingHelper = new ResourceNamingHelper(items);
            
        if (dataSourceProfile != null)
        {
            items.AddItem(dataSourceProfile);
            namingHelper.UpdateTitle(dataSourceProfile);
        }

        if (timeSeriesDatabase != null)
        {
            items.AddItem(timeSeriesDatabase);
            namingHelper.UpdateTitle(timeSeriesDatabase);
        }
    }
}

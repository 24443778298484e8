/*
 * Base table view model for versioned server objects. It supplies default create, edit and delete
 * actions, navigation and two filters counting created and updated rows. Deletion gathers the
 * selected objects, optionally asks the server for dependent objects and shows them in a tree for
 * approval. It detaches device channels from their parents, confirms the delete count, sends the
 * request and refreshes. Create, edit and delete end in a refresh, and a successful create then
 * focuses the new row by id. Subclasses steer behaviour through the virtual hooks for edit
 * command, view type, dependency check, database type and dialog id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Data;
using static Garvanex.Shell.Events;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Views;

namespace Garvanex.Shell.Views.TableViews
{
  public abstract class VersionableCsObjectTableViewModel<T> : BaseTableViewModel<T> where T : class, IVersionableCsObjectTableItem
  {
    #region Private Fields

    /// <summary>
    /// Shared edit command used for every row unless GetEditCommandForItem is overridden.
    /// </summary>
    private readonly ICommand _editCommand;
    /// <summary>
    /// Taken from the subclass Id attribute, used to build dialog ids; null without that attribute.
    /// </summary>
    private readonly string _typeId;

    #endregion

    #region Constructors

    protected VersionableCsObjectTableViewModel()
    {
      // SingleOrDefault throws if more than one Id attribute is found.
      var type = this.GetClassAttributes<IdAttribute>().SingleOrDefault();
      _typeId = type?.Id;
      _editCommand = new HardCommand<T>(ExecuteEditCommand, CanExecuteEditCommand);
      // The two filters show only rows flagged as created or updated; their text includes the
      // matching count.
      Filters.Add(new TableFilter<T>
      {
        GetIsVisible = x => x.IsCreated,
        ComposeText = count => string.Format(Resources.VersionableCsObjectTableViewModel_Filters_IsCreated_Format, count)
      });
      Filters.Add(new TableFilter<T>
      {
        GetIsVisible = x => x.IsUpdated,
        ComposeText = count => string.Format(Resources.VersionableCsObjectTableViewModel_Filters_IsUpdated_Format, count)
      });
    }

    #endregion

    #region Protected methods

    protected void AddDefaultCreateUserActions(CSObjectTypes csObjectTypes)
    {
      // Enumerating the lazy sequence here is what actually creates the actions.
      foreach (var action in CreateDefaultCreateUserActions(csObjectTypes))
        Actions.Add(action);
    }

    protected void AddDefaultDeleteAction()
    {
      Actions.Add(new UserAction(ExecuteDeleteSelectedCommand, CanExecuteDeleteSelectedCommand)
      {
        ActionType = UserActionType.Delete
      });
    }

    protected UserAction AddDefaultEditAction()
    {
      var action = new UserAction(ExecuteEditSelectedItemCommand, CanExecuteEditSelectedItemCommand)
      {
        ActionType = UserActionType.Edit,
        Text = Resources.ResourceTableViewModel_Actions_Edit
      };

      Actions.Add(action);
      return action;
    }

    protected virtual bool CanExecuteDeleteSelectedCommand()
    {
      // Disabled when nothing is selected, or when any selected object is a system object or its
      // type's edit restriction denies access.
      return SelectedCount != 0 && !GetSelectedItems()
        .Any(x => x.CsObject.IsSystemObject || !Globals.GetCsObjectEditRestriction(x.CsObject.ObjectType).CheckAccess());
    }

    protected virtual bool CanExecuteEditCommand(T o)
    {
      return o != null && Globals.GetCsObjectEditRestriction(o.CsObject.ObjectType).CheckAccess();
    }

    protected virtual bool CanExecuteEditSelectedItemCommand()
    {
      // Exactly one selected row is required. The decision then goes to that row's own edit
      // command, so an overridden GetEditCommandForItem drives both CanExecute and Execute.
      if (SelectedCount != 1)
        return false;

      var item = GetSelectedItems().SingleOrDefault();
      return GetEditCommandForItem(item).CanExecute(item);
    }

    protected override bool CanExecuteNavigateToItemCommand(object item)
    {
      return item is T;
    }

    protected void ChangeView(ViewType viewType, IEnumerable<T> tableItems)
    {
      // ViewType.None means the item has no view of its own, so nothing happens.
      if (viewType == ViewType.None)
        return;

      var args = new ViewChangeRequestedEventArgs();
      // Listeners may clear IsViewChangeAllowed on the args to veto the switch.
      Globals.Events.OnViewChangRequested(args);
      if (!args.IsViewChangeAllowed)
        return;

      // The new view gets the current path and the server objects behind the chosen rows.
      var context = new TableViewContext(Context.Path)
      {
        Resources = tableItems.Select(x => x.CsObject).ToList()
      };
      Globals.Events.OnViewChanged(new ViewChangedEventArgs(viewType, context));
    }

    protected IEnumerable<UserAction> CreateDefaultCreateUserActions(CSObjectTypes csObjectTypes)
    {

        // One user action is made per creation parameter set for the given object types. The
        // sequence is lazy, so each action is built only when enumerated.
        var creationParametersList = ServerModelHelpers.GetCsObjectCreationParameters(csObjectTypes);
      foreach (var creationParameters in creationParametersList)
      {
        var parameters = creationParameters;
        var action = new UserAction(() => ExecuteCreateCsObjectCommand(parameters), null)
        {
          Text = parameters.Text,
          ActionType = UserActionType.Create,
          IsDefault = true,
          BindingOption = parameters.BindingOption
        };
        // Each action gets its own copy of the parameter restrictions.
        foreach (var restriction in parameters.Restrictions)
          action.Restrictions.Add(restriction);

        yield return action;
      }
    }

    protected void ExecuteCreateCsObjectCommand(CsObjectCreationParameters creationParameters)
    {
      // Subclasses can veto creation through this hook before any dialog opens.
      if (!OnExecuteCreateCsObjectCommand(creationParameters))
        return;

      // The new object is created under the parent group of the current context.
      var result = Utils.CreateCSObject(creationParameters, new ResourceContext
      {
        ParentGroup = Context.ParentGroup
      });
      ProcessResult(result);
    }
  
    /// <summary>
    /// Returning false sends the selected objects straight to deletion with no dependency query and
    /// no confirmation dialog.
    /// </summary>
    protected virtual bool CheckDependencies()
    {
      return true;
    }

    protected async void ExecuteDeleteSelectedCommand()
    {
      var request = new UpdateRequest();
      UpdateResult result;

      // In this branch the request is built from the selection plus any approved dependents.
      // Device channels are then detached, and the user confirms the count.
      if (CheckDependencies())
      {
        var selectedObjects = new List<ICSObject>();
        foreach (var item in GetSelectedItems())
        {
          selectedObjects.Add(item.CsObject);
        }
        
        bool dependenciesExist;
        // False means the server query failed with the handled error or the user declined deleting
        // dependents.
        if (!FillDeleteRequest(selectedObjects, request, out dependenciesExist))
          return;
        
        FixUpdateRequest(request);
        // Only delete operations are counted. If two selected device channels have parents, the
        // request holds 2 deletes and 2 updates, and the dialog shows 2.
        var action = ShowDeletionConfirmation(request.UpdateRequestObjects.Count(x => x.OperationType == RequestOperationType.Delete), dependenciesExist);
        if (action != DialogResult.Yes)
          return;
        
        // tableitem'ların durumlarının, gerçeğe uygun olarak refreshlenebilmesi için..
        UpdateState();
      }
      else
      {
        foreach (var item in GetSelectedItems())
        {
          request.UpdateRequestObjects.Add(item.CsObject.ToDeleteRequestObject());
        }
      }
      
      
      // A null result or a non-zero error code only refreshes state; a success reloads the table.
      result = Utils.UpdateObjects(request, GetRequestDatabaseType());
      if (result == null || result.ErrorCode != 0)
      {
        UpdateState();
        return;
      }

      await RefreshAsync();
    }

    /// <summary>
    /// Default database for both the dependency query and the update request.
    /// </summary>
    protected virtual DatabaseType GetRequestDatabaseType()
    {
      return DatabaseType.Configuration;
    }

    protected virtual void ExecuteEditSelectedItemCommand()
    {
      var item = GetSelectedItems().SingleOrDefault();
      GetEditCommandForItem(item).Execute(item);
    }

    protected override void ExecuteNavigateToItemCommand(object item)
    {
      // Non-T items throw, matching CanExecuteNavigateToItemCommand, which accepts only T.
      var tableItem = item as T;
      if (tableItem == null)
        throw new Exception("Unexpected Type");

      var view = GetViewTypeForItem(tableItem);
      // Items without a view type open the edit command instead of switching views.
      if (view == ViewType.None)
        GetEditCommandForItem(tableItem).Execute(tableItem);
      else
        ChangeView(view, new[] {tableItem});
    }

    protected virtual string GetDeletionDialogId(bool hasDeps)
    {
      // The hasDeps flag is ignored here, so both confirmation variants share one id unless
      // overridden.
      return GetDialogId("RemoveItems");
    }

    protected virtual ICommand GetEditCommandForItem(T item)
    {
      return _editCommand;
    }

    protected virtual ViewType GetViewTypeForItem(T item)
    {
      return ViewType.None;
    }

    protected virtual bool OnExecuteCreateCsObjectCommand(CsObjectCreationParameters creationParameters)
    {
      return true;
    }

    protected async void ProcessResult(CsObjectViewDialogResult result)
    {
      // The table reloads only when the dialog applied changes, and the row is focused only when
      // that reload succeeds.
      var success = result.IsApplied;
      if (success)
        success = await RefreshAsync();

      if (success)
        SetFocusedItemTask(result.Id);
    }

    protected void SetFocusedItemTask(int id)
    {
      // Matches by id among visible rows; a row hidden by a filter is not selected, and no match
      // leaves the selection unchanged.
      var itemsToSelect = Items.Where(x => x.Id == id && x.IsVisible).ToList();
      if (itemsToSelect.Count == 0)
        return;

      SetSelectedItems(itemsToSelect);
      Current = itemsToSelect.First();
    }

    #endregion

    #region Private Methods

    private async void ExecuteEditCommand(T o)
    {
      // Opens the edit dialog for the row's object and reloads the table only when changes were
      // applied.
      var result = Utils.EditCSObject(o.CsObject, null, null);
      if (result.IsApplied)
        await RefreshAsync();
    }

    private bool FillDeleteRequest(IList<ICSObject> items, UpdateRequest request, out bool dependenciesExist)
    {
      // Önce, dikkatli olalım, eğer aynı CsObject birden fazla means of eklenmişse, UpdateRequestObjects bölümüne aynı CsObjecttiplerinden ikisinin tekrarı, sever tarafından reddedilebiliyor!!!
      // Bu, resource dependency ile gelebiliyor, yani, UpdateRequestObjects bölümüne eklenmiş means, aynı zamanda bir resource dependency objesi olarak geliyorsa, 
      // resource dependency'ler elimine edilerek orijinali ilave edilebilsin diye, TreeListObjects'e ilave ediyoruz.
      var sSortedTreeListObjects = new SortedSet<ICSObject>(CSObjectComparer.Default);
      // Sorting by CSObjectComparer means each object enters the set once, so a duplicate
      // selection adds one request.
      foreach (var item in items)
      {
        sSortedTreeListObjects.Add(item);
      }

      dependenciesExist = false;
      // Only resource objects trigger the server query for dependents.
      if (items.OfType<IResource>().ToList().Count > 0)
      {
        var req = new ObjectRequestEx {RequestType = ObjectRequestEx.Type.Resource, DatabaseType = GetRequestDatabaseType()};
        req.Resources.AddRange(items.OfType<IResource>());
        ObjectResult result;
        try
        {
          result = Globals.CurrentSession.DataManager.GetObjects(req);
        }
        catch (GarvanexException e)
        {
          // Only the one handled HResult shows an error dialog and stops; any other exception
          // propagates.
          if (e.HResult != -2146233088) throw;

          DialogUtils.ShowError(
            Resources.Resources_ResourceTableViewModel_DeleteSelected_RequestFailedHeading, 
            Resources.Resources_ResourceTableViewModel_DeleteSelected_RequestFailed,
            Resources.ResourceTableViewModel_DeleteSelected_Question_Title);
          return false;
        }
        var entitySet = ServerDataExtensions.CreateEntitySet(DatabaseType.Configuration, false);
        result.AddResources();
        entitySet.Fill(result);

        // Resource entries are skipped, so only non-resource dependents count. The Add result is
        // true only for objects not already in the set, so dependenciesExist means the server
        // found something outside the selection.
        foreach (var entityMap in (IEnumerable<KeyValuePair<Type, IEntityMap>>) entitySet)
        {
          if (entityMap.Key == typeof(Resource)) continue;
          foreach (var csObject in entityMap.Value.Values)
          {
            if (sSortedTreeListObjects.Add(csObject))
              dependenciesExist = true;
          }
      }

        if (dependenciesExist)
        {
          var viewModel = new CsObjectsGridViewModel();
          // Every non-resource object is listed with its parent in the same entity set, giving the
          // tree shown in the dialog.
          foreach (var type in entitySet.Keys)
          {
            if (type == typeof(Resource)) continue;
            foreach (var csObject in entitySet[type].Values)
            {
              var parent = CsRelationsHelper.Instance.GetParent(csObject, entitySet);
              viewModel.Items.Add(new CsTreeGridItem(csObject, parent));
            }
          }

          var view = new CsObjectTreeListView
          {
            TableHeader =
            {
              IsFormHeader = false,
              Visible = false
            },
            Dock = DockStyle.Fill,
            ViewModel = viewModel
          };
          // The tree view is hosted inside a bordered panel that becomes the custom content of the
          // dialog.
          var border = new GarvanexBorder
        {
          Margin = new Padding(0, 20, 0, 0),
          Borders = Borders.All,
          Dock = DockStyle.Fill
        };
          view.Parent = border.Panel;

          // Any answer but Yes cancels the whole delete, selected items included.
          if (DialogUtils.ShowMessageBox3(
              Resources.ResourceTableViewModel_DeleteSelected_Question_Title, 
              Resources.VersionableCsObjectTableViewModel_DeleteRelatedHeader,
              Resources.VersionableCsObjectTableViewModel_DeleteRelatedText,
              border,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question) != DialogResult.Yes)
          {
            return false;
          }
        }
      }

      // Selected items and approved dependents each become one delete operation.
      foreach (var csObject in sSortedTreeListObjects)
      {
        request.UpdateRequestObjects.Add(csObject.ToDeleteRequestObject());
      }

      return true;
    }

    private void FixUpdateRequest(UpdateRequest request)
    {
      // DeviceChannel'a parent bağımlılığı eklendiğinden db de constraint durumu oluştu.
      // DeviceChannel geldiğinde, device'in de gelebilmesi için;
      foreach (var req in request.UpdateRequestObjects.ToList())
      {
        // The request list is iterated over a copy because update operations are added to it
        // during the loop.
        if (req.OperationType == RequestOperationType.Delete && req.CSObject.ObjectType == CSObjectTypes.DeviceChannel)
        {
          var camera = req.CSObject as DeviceChannel;
          if (camera != null && camera.ParentId != 0)
          {
            // The parent id is cleared on the channel object itself, and an update for it is sent
            // alongside its delete.
            camera.ParentId = 0;
            request.UpdateRequestObjects.Add(camera.ToUpdateRequestObject());
          }
        }
      }
    }

    private string GetDialogId([NotNull] string id)
    {
      // With an Id attribute the result is the type id, a dot and the given id; without one the
      // result is null.
      if (_typeId != null)
        return _typeId + "." + id;
      return null;
    }

    private DialogResult ShowDeletionConfirmation(int count, bool hasDeps)
    {
      // The count goes into the format, and the wording changes when dependents were found.
      return DialogUtils.ShowConfirmation(
        string.Format(hasDeps ? Resources.ResourceTableViewModel_Delete_QuestionWithDeps_Format : Resources.ResourceTableViewModel_Delete_Question_Format, count),
        title: Resources.ResourceTableViewModel_DeleteSelected_Question_Title,
        dialogId: GetDeletionDialogId(hasDeps));
    }
    #endregion
  }
}

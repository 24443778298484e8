/*
 * Base for table view models whose rows wrap server objects. It adds two filters that count
 * created and updated versionable rows, plus optional edit and delete actions and item navigation.
 * Deleting runs FillDeleteRequest, which collects the selected objects and any dependents of
 * selected resources, and may ask the user to accept them. It then runs FixUpdateRequest, shows a
 * count-based confirmation, sends UpdateObjects and refreshes. Navigation uses the view type
 * returned for the item, and falls back to that item's edit command when the type is None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Extensions;
using static Garvanex.Shell.Events;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using CentralServer;

namespace Garvanex.Shell.Views.TableViews
{
    using Resources = Garvanex.Shell.Properties.Resources;

    public abstract class MixedTableViewModelBase<T> : BaseTableViewModel<T> where T : class, IDataObjectTableItem
    {
        private readonly ICommand _editCommand;
        /// <summary>
        /// Taken from the class's Id attribute. When it is null, GetDialogId returns null for every
        /// dialog id.
        /// </summary>
        private readonly string _typeId;

        protected MixedTableViewModelBase()
        {
            // SingleOrDefault throws if more than one IdAttribute is found.
            var idAttr = GetClassAttributes<IdAttribute>(this, false).SingleOrDefault();
            _typeId = idAttr != null ? idAttr.Id : null;

            _editCommand = new HardCommand<T>(ExecuteEditCommand, CanExecuteEditCommand);

            // Matches rows whose data object is a versionable item flagged as created. ComposeText
            // builds the filter label from the matching count.
            var vfIsCreated = new TableFilter<T>
            {
                GetIsVisible = x => x.Get(a => a as IVersionableItem).Get(a => a.IsCreated),
                ComposeText = count => String.Format(Resources.VersionableCsObjectTableViewModel_Filters_IsCreated_Format, count)
            };
            Filters.Add(vfIsCreated);

            var vfIsUpdated = new TableFilter<T>
            {
                GetIsVisible = x => x.Get(a => a as IVersionableItem).Get(a => a.IsUpdated),
                ComposeText = count => String.Format(Resources.VersionableCsObjectTableViewModel_Filters_IsUpdated_Format, count)
            };
            Filters.Add(vfIsUpdated);
        }

        protected void AddDefaultDeleteAction()
        {
            // The delete action is not returned to the caller, unlike the edit action.
            var action = new UserAction(ExecuteDeleteSelectedCommand, CanExecuteDeleteSelectedCommand)
            {
                ActionType = UserActionType.Delete,
            };
            Actions.Add(action);
        }

        protected UserAction AddDefaultEditAction()
        {
            var action = new UserAction(ExecuteEditSelectedItemCommand, CanExecuteEditSelectedItemCommand)
            {
                ActionType = UserActionType.Edit,
                Text = Resources.ResourceTableViewModel_Actions_Edit,
            };
            Actions.Add(action);
            return action;
        }

        protected virtual bool CanExecuteDeleteSelectedCommand()
        {
            // False when nothing is selected. It is also false when any selected row's data object
            // is not an ICSObject, is a system object, or has an object type whose edit
            // restriction denies access.
            return SelectedCount != 0
                   && !Items.Where(x => x.IsSelected).Select(x => x.DataObject as ICSObject)
                       .Any(x => x == null || x.IsSystemObject || !Globals.GetCsObjectEditRestriction(x.ObjectType).CheckAccess());
        }

        protected virtual bool CanExecuteEditCommand(T o)
        {
            if (o == null)
                return false;

            var csObject = o.DataObject as ICSObject;
            if (csObject == null)
                return false;

            return Globals.GetCsObjectEditRestriction(csObject.ObjectType).CheckAccess();
        }

        protected virtual bool CanExecuteEditSelectedItemCommand()
        {
            // Editing needs exactly one selected row. The command is looked up per item, so
            // subclasses can supply a different edit command for each row.
            if (SelectedCount != 1)
                return false;

            var item = Items.SingleOrDefault(x => x.IsSelected);
            var editCommand = GetEditCommandForItem(item);
            return editCommand.CanExecute(item);
        }

        protected override bool CanExecuteNavigateToItemCommand(object item)
        {
            // Navigation is offered only for rows whose data object is an ICSObject.
            return (item as T).Get(x => x.DataObject) is ICSObject;
        }

        protected void ChangeView(ViewType viewType, IEnumerable<T> tableItems)
        {
            switch (viewType)
            {
            case ViewType.None:
                break;
            default:
                // Listeners can refuse the change through IsViewChangeAllowed. When it is refused,
                // no ViewChanged event is raised.
                var args = new ViewChangeRequestedEventArgs();
                Globals.Events.OnViewChangRequested(args);
                if (!args.IsViewChangeAllowed)
                    break;

                // Only the items' data objects that are ICSObject go into the new context, along
                // with the current context path.
                var viewContext = new TableViewContext(Context.Path)
                {
                    Resources = tableItems.Select(x => x.DataObject).OfType<ICSObject>().ToList()
                };

                Globals.Events.OnViewChanged(new ViewChangedEventArgs(viewType, viewContext));
                break;
            }
        }

        protected async void ExecuteDeleteSelectedCommand()
        {
            var updateRequest = new UpdateRequest();
            var dependenciesExist = false;

            // dependenciesExist is set only when non-resource dependents were added. It picks the
            // confirmation text and the dialog id.
            var deleteSuccess = FillDeleteRequest(Items.Where(x => x.IsSelected).Select(x => x.DataObject).OfType<ICSObject>().ToList(), updateRequest, out dependenciesExist);

            if (!deleteSuccess)
                return;

            // Must run before the count is taken. The channel updates it appends are not Delete
            // operations, so deleting two parented channels still reports 2.
            FixUpdateRequest(updateRequest);

            if (ShowDeletionConfirmation(updateRequest.UpdateRequestObjects.Count(x => x.OperationType == RequestOperationType.Delete), dependenciesExist) != DialogResult.Yes)
                return;

            // UpdateState is called before the server update and again after a failed one. A
            // failure, meaning a null result or a non-zero ErrorCode, skips the refresh.
            UpdateState();

            var updateResult = Utils.UpdateObjects(updateRequest);
            if (updateResult == null || updateResult.ErrorCode != 0)
            {
                UpdateState();
                return;
            }
            
            await RefreshDataAsync();
        }
        
        protected virtual void ExecuteEditSelectedItemCommand()
        {
            var item = Items.SingleOrDefault(x => x.IsSelected);
            var editCommand = GetEditCommandForItem(item);
            editCommand.Execute(item);
        }

        protected override void ExecuteNavigateToItemCommand(object item)
        {
            var tiItem = item as T;
            // Only rows of type T are accepted. Any other object throws.
            if (tiItem == null)
                throw new Exception("Unexpected Type");

            var viewType = GetViewTypeForItem(tiItem);
            if (viewType != ViewType.None)
                ChangeView(viewType, new[] { tiItem });
            else
            {
                var editCommand = GetEditCommandForItem(tiItem);
                editCommand.Execute(tiItem);
            }
        }

        protected virtual string GetDeletionDialogId(bool hasDeps)
        {
            // The base version ignores hasDeps and uses the same id for both confirmation
            // variants. Overrides may distinguish them.
            return GetDialogId("RemoveItems");
        }

        private string GetDialogId([NotNull] string id)
        {
            // With _typeId "Foo" and id "RemoveItems" the result is "Foo.RemoveItems".
            return _typeId != null ? _typeId + "." + id : null;
        }

        protected virtual ICommand GetEditCommandForItem(T item)
        {
            return _editCommand;
        }

        protected virtual ViewType GetViewTypeForItem(T item)
        {
            return ViewType.None;
        }

        protected void Select(T item)
        {
            // Only visible rows that are equal to the item are selected. With no match, the
            // selection and Current stay unchanged. With several matches, the first becomes
            // Current.
            var items = Items.Where(x => x.IsVisible && x.Equals(item)).ToList();

            if (items.Count == 0)
                return;

            SetSelectedItems(items);

            Current = items.First();
        }

        private async void ExecuteEditCommand(T o)
        {
            // The table is refreshed only when the edit dialog reports that changes were applied.
            if (!Utils.EditCSObject(o.DataObject as ICSObject, null).IsApplied)
                return;

            await RefreshDataAsync();
        }

        /// <summary>
        /// The need for _FillDeleteRequest_ arose because not only we have a resource that
        /// may have dependencies but also other objects that may have dependencies such as
        /// SystemState and ArmProcedure, etc. So we need to iterate thru the selected objects
        /// and find out which one of them have a dependency; and in the case some exist then
        /// ask the user whether clicking ok risks loss of other objects.
        /// </summary>
        private bool FillDeleteRequest(IList<ICSObject> items, UpdateRequest request, out bool dependenciesExist)
        {
            // The set uses CSObjectComparer for uniqueness. Add returns false for an object that
            // is already present, so a dependent that was also selected does not count as an extra
            // dependency.
            var allItems = new SortedSet<ICSObject>(CSObjectComparer.Default);
            foreach (var item in items)
            {
                allItems.Add(item);
            }

            dependenciesExist = false;

            // Dependents are requested only for IResource items. Other selected objects go
            // straight into the request.
            var resources = items.OfType<IResource>().ToList();
            if (resources.Count > 0)
            {
                var resRequest = new ObjectRequestEx {RequestType = ObjectRequestEx.Type.DependantObjectRequest};
                resRequest.Resources.AddRange(items.OfType<IResource>());

                ObjectResult resResult;
                try
                {
                    resResult = Globals.CurrentSession.DataManager.GetObjects(resRequest);
                }
                catch (GarvanexException ex)
                {
                    // Only this HResult is handled, by showing an error and returning false, which
                    // cancels the whole delete. Any other exception propagates.
                    if (ex.HResult != -2146233088)
                        throw;

                    DialogUtils.ShowError(
                        Resources.Resources_ResourceTableViewModel_DeleteSelected_RequestFailedHeading,
                        Resources.Resources_ResourceTableViewModel_DeleteSelected_RequestFailed,
                        Resources.ResourceTableViewModel_DeleteSelected_Question_Title);
                
                    return false;
                }

                // The result is grouped by type. Resource entries are skipped so that the selected
                // resources are not treated as dependents.
                var entityMap = ServerDataExtensions.CreateEntitySet(false);
                entityMap.Synchronize(resResult, true);

                foreach (var kvp in entityMap)
                {
                    if (kvp.Key == typeof(Resource))
                        continue;

                    foreach (var csObject in kvp.Value.Values)
                    {
                        if (allItems.Add(csObject))
                            dependenciesExist = true; // only when dependent objects other than resources exist.
                    }
                }

                if (dependenciesExist)
                {
                    // Each non-resource dependent is listed together with the parent that
                    // CsRelationsHelper finds for it in the same map. The tree grid is then placed
                    // inside the bordered panel that is shown in the dialog.
                    var objectsViewModel = new CsObjectsGridViewModel(null);
                    foreach (var type in entityMap.Keys)
                    {
                        if (type == typeof(Resource))
                            continue;

                        foreach (var csObject in entityMap[type].Values)
                        {
                            var parent = CsRelationsHelper.Instance.GetParent(csObject, entityMap);
                            objectsViewModel.Items.Add(new CsTreeGridItem(csObject, parent));
                        }
                    }

                    var border = new Controls.UserControls.GarvanexBorder
                    {
                        Margin = new Padding(0, 20, 0, 0),
                        Borders = Controls.UserControls.Borders.All,
                        Dock = DockStyle.Fill,
                    };

                    var gridView = new CsObjectTreeListView();

                    gridView.TableHeader.IsFormHeader = false;
                    gridView.TableHeader.Visible = false;
                    gridView.Dock = DockStyle.Fill;
                    gridView.ViewModel = objectsViewModel;
                    gridView.Parent = border.Panel;

                    var result = DialogUtils.ShowMessageBox3(Resources.ResourceTableViewModel_DeleteSelected_Question_Title,
                        Resources.VersionableCsObjectTableViewModel_DeleteRelatedHeader,
                        Resources.VersionableCsObjectTableViewModel_DeleteRelatedText,
                        border, MessageBoxButtons.YesNo);

                    // Any answer other than Yes returns false, and no request objects are added.
                    if (result != DialogResult.Yes)
                        return false;
                }
            }

            // Selected objects and accepted dependents alike become delete request objects, in the
            // set's comparer order.
            foreach (var csObject in allItems)
            {
                request.UpdateRequestObjects.Add(csObject.ToDeleteRequestObject());
            }

            return true;
        }

        private void FixUpdateRequest(UpdateRequest request)
        {
            // we want to unassign channels from their device inorder prevent testing failures, following deletion
            foreach (var item in request.UpdateRequestObjects.ToList())
            {
                if (item.OperationType == RequestOperationType.Delete && item.CSObject.ObjectType == CSObjectTypes.DeviceChannel)
                {
                    var channel = item.CSObject as DeviceChannel;
                    // Channels that already have ParentId 0 get no extra update. The ParentId
                    // change is made on the object itself before its update request object is
                    // created.
                    if (channel != null && channel.ParentId != 0)
                    {
                        channel.ParentId = 0;
                        request.UpdateRequestObjects.Add(channel.ToUpdateRequestObject());
                    }
                }
            }
        }

        private DialogResult ShowDeletionConfirmation(int count, bool hasDeps)
        {
            // The count fills the chosen format. When dependents exist, the text for deletion with
            // dependencies is used.
            var message = string.Format(hasDeps
                ? Resources.ResourceTableViewModel_Delete_QuestionWithDeps_Format
                : Resources.ResourceTableViewModel_Delete_Question_Format, count);
            return DialogUtils.ShowConfirmation(message,
                null,
                Resources.ResourceTableViewModel_DeleteSelected_Question_Title,
                MessageBoxIcon.Question,
                GetDeletionDialogId(hasDeps));
        }
    }
}

/*
 * Static helpers for the shell's partial Utils class that open modal pickers and dialogs and send
 * object changes to the server. The user, server and video-wall pickers all end in one private
 * SelectAddableResource overload. It builds a single-select view model, shows it in a ViewWrapper
 * and, when the user asks for a new object, runs CreateCSObject and reads the created object back;
 * the user-calendar picker follows the same pattern with an editable selector. Changes go through
 * UpdateObjects, which checks each request, sends the batch to the session's data manager and
 * shows an error dialog for each failed result, using TryProcessError to turn license errors into
 * readable text. The async variants and UpdateEnabled are thin layers over that path, and all of
 * it reads from and refreshes the Globals.CurrentSession caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.MainView.About;
using Garvanex.Shell.Views.Wizards.EventActionRules;
using Garvanex.Views;
using Garvanex.Views.Common;
using Garvanex.Views.Common.MultipleEditConfirmation;
using Garvanex.Views.VideoDialog;

#pragma warning disable ABP


namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>Method for selecting a user calendar</summary>
        public static bool SelectUserCalendar(ref int id, ResourceContext context, bool isEditable, bool allowNone)
        {
            // Keeps the incoming id so the return value can report whether the selection changed.
            // The lambda below also captures this copy, because a ref parameter cannot be
            // captured.
            int oldId = id;
            // The item source is a delegate over the calendar cache of the context's database, so
            // the selector reads the cache when it needs the items rather than holding a snapshot
            // taken here.
            var viewModel = new EditableResourceSelectorViewModel(isEditable, () => Globals.CurrentSession.DataReader.GetCache<UserCalendar>(context.DatabaseType).Values, CSObjectTypes.UserCalendar)
            {
                Caption = Garvanex.Data.Properties.Resources.Plurals_UserCalendars
            };

            // Preselects the current calendar by id. If the old id is not in the cache, nothing is
            // preselected.
            viewModel.Current = viewModel.Items.FirstOrDefault(x => x.Id == oldId);

            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = viewModel, TableCaption = Garvanex.Data.Properties.Resources.Plurals_UserCalendars }, ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.ResourceManagement })
            {
                // The dialog result is cast and tested in one expression; the new-object branch
                // runs only when the user chose to create instead of pick.
                if ((CsObjectViewDialogResult)DialogUtils.ShowDialogView(view) is var result && result.IsNewRequested)
                {
                    // The requested object type is opened in its default editor. A falsy result
                    // means the editor was cancelled or no editor exists for that type, and the
                    // caller's id stays untouched.
                    var createResult = CreateCSObject(result.CsObjectCreationParameters, context);
                    if (!createResult)
                    {
                        return false;
                    }

                    // Calendars and schedules are refreshed together so the freshly created
                    // calendar is in the cache before it is looked up.
                    Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.UserCalendar, CSObjectTypes.Schedule });
                    // Falls back to 0 when the created id is not found in the refreshed cache. The
                    // method still returns true, so callers see a change.
                    id = Globals.CurrentSession.DataReader.GetCachedItem<UserCalendar>(createResult.Id)?.Id ?? 0;
                    return true;
                }

                // Only a successful dialog with a current row overwrites the id; on cancel the id
                // keeps its old value.
                if (viewModel.Result.IsSuccess && viewModel.Current != null)
                {
                    id = viewModel.Current.Id;
                }

                // Re-reads the chosen id from a refreshed cache, so an id that no longer exists
                // collapses to 0. Example: old id 5 and the user picks 7, which is cached, so the
                // method returns true. On cancel the id stays 5 and the method returns false,
                // unless calendar 5 has gone, in which case id becomes 0 and it returns true.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.UserCalendar, CSObjectTypes.Schedule });
                id = Globals.CurrentSession.DataReader.GetCachedItem<UserCalendar>(id)?.Id ?? 0;
                return oldId != id;
            }
        }

        public static bool SelectUserOrUserGroup(ref IResource resource, bool allowNone)
        {
            // Filters the session's main-database resource cache to users and user groups. With
            // allowNone, a User-typed "none" entry is offered first. Creating new users or groups
            // is always offered here.
            return SelectAddableResource(ref resource,
                Resources.Utils_SelectUserOrUserGroup_Caption, Resources.Utils_SelectUserOrUserGroup_TableCaption,
                x => x.Type is ResourceType.User or ResourceType.UserGroup,
                allowNone ? new DefaultResource(CSObjectTypes.User, ResourceType.User, Resources.None) : null,
                new List<ResourceType> { ResourceType.User, ResourceType.UserGroup }, true, null);
        }

        /// <summary>
        /// Picks the server a device goes to; <paramref name="isNewAvailable"/> offers creating a
        /// server, <paramref name="allowNone"/> puts a "none" entry (id 0) first.
        /// </summary>
        public static bool SelectServerForDevice(ref IResource server, bool isNewAvailable = false, bool allowNone = false)
        {
            // Refreshes servers first so the list reflects the server's current state.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Server });
            // The list is sorted by title and materialized each time the delegate is called.
            return SelectAddableResource(ref server,
                Resources.Utils_SelectResource_Caption, Resources.Utils_SelectResource_TableCaption,
                () => Globals.CurrentSession.DataReader.GetCache<Server>().Values.OrderBy(x => x.Title).Cast<IResource>().ToList(),
                allowNone ? new DefaultResource(CSObjectTypes.Server, ResourceType.Server, Resources.None) : null,
                new List<ResourceType> { ResourceType.Server }, isNewAvailable, null);
        }

        public static bool SelectVideoWallForPopupObjectAction(ref int resourceId, bool allowNone)
        {
            // Id-based form: an id of 0 starts from the "none" entry (or from nothing when
            // allowNone is false), and the chosen resource's id is written back on success.
            return SelectAddableResource(ref resourceId,
                Resources.Utils_SelectVideoWallForPopupObjectAction_Select_videowall, Resources.Utils_SelectVideoWallForPopupObjectAction_Available_videowalls,
                x => x.Type == ResourceType.VideoWall,
                allowNone ? new DefaultResource(CSObjectTypes.VideoWall, ResourceType.SystemObjectAction, Resources.None) : null,
                new List<ResourceType> { ResourceType.VideoWall }, true, null);
        }

        public static bool SelectVideoWallItem(ref IResource resource, IResource defauResource)
        {
            // Refreshes video walls, but the picker lists every recognized resource in the cache,
            // not only video walls.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.VideoWall });
            // The Select/Where query is deferred, so it runs over the cache dictionary when the
            // picker enumerates it, not at this line.
            var items = Globals.CurrentSession.DataReader.GetCache<Resource>().Select(x => x.Value).Where(x => x.IsRecognized);
            // No create types are given and isNewAvailable is false, so this picker never offers
            // creating an object; defauResource, when not null, is listed first.
            return SelectAddableResource(ref resource,
                Resources.Utils_SelectResource_Caption, Resources.Utils_SelectResource_TableCaption,
                () => items, defauResource, null, false, null);
        }

        public static bool SetDelayTimer(ref TimeSpan pauseTime, ref EventActionRulePauseMode pauseMode, ref TimeSpan executionInterval)
        {
            // The three ref values go into the view model and are copied back only when the dialog
            // confirms, so a cancel leaves all three unchanged.
            using (var view = new PauseTimerView())
            {
                view.ViewModel.Delay = pauseTime;
                view.ViewModel.PauseMode = pauseMode;
                view.ViewModel.ExecutionInterval = executionInterval;
                if (DialogUtils.ShowDialogView(view))
                {
                    pauseTime = view.ViewModel.Delay;
                    pauseMode = view.ViewModel.PauseMode;
                    executionInterval = view.ViewModel.ExecutionInterval;
                    return true;
                }
            }

            return false;
        }

        public static void ShowAboutDialog()
        {
            var viewModel = new AboutViewModel();
            // Loading starts without being awaited, so the dialog opens at once while the view
            // model fills in its data.
            viewModel.LoadAsync();
            using (var dialog = new AboutView { ViewModel = viewModel })
            {
                DialogUtils.ShowDialogView(dialog);
            }
        }

        public static DialogResult ShowDeletionConfirmation(UpdateRequest request, bool hasDependencies, string dialogId)
        {
            // Only Delete operations are counted, so updates bundled in the same request do not
            // inflate the number in the question.
            var deleteCount = request.UpdateRequestObjects.Count(x => x.OperationType == RequestOperationType.Delete);
            // The dependency-aware wording is chosen when hasDependencies is set; both format
            // strings receive the same count. The dialog id is passed through to the confirmation
            // helper.
            var result = DialogUtils.ShowConfirmation(
                string.Format(hasDependencies ? Resources.ResourceTableViewModel_Delete_QuestionWithDeps_Format : Resources.ResourceTableViewModel_Delete_Question_Format, deleteCount),
                null,
                Resources.DeleteRequest,
                MessageBoxIcon.Question,
                dialogId);
            return result;
        }

        public static DialogResult ShowMultipleEditConfirmationDialog(string label, IEnumerable<string> fields, string id = "{7AE98A31-E56C-42D3-9A4C-22C4C09AC862}")
        {
            // The id defaults to a fixed GUID string, so callers that pass nothing share one
            // dialog identity.
            var form = MultipleEditConfirmationDialog.CreateForm(label, fields, id);

            DialogUtils.ShowDialog(form, FormWindowState.Normal);

            // The form's DialogResult is read after the modal show returns, which reflects the
            // button the user pressed.
            return form.DialogResult;
        }

        public static bool ValidateVideoRenderer()
        {
            // Renderer creation is probed before any video UI is built; on failure the user sees
            // the renderer error and callers should not continue.
            if (!VideoHostManager.CheckVideoRendererCreation())
            {
                DialogUtils.ShowError(Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureMessage,
                              Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureHeader,
                              Resources.MotionDetectorDetailViewModel_ExecuteShowMotionExclusionGridCommand_RendererFailureCaption);
                return false;
            }

            return true;
        }

        public static void ShowVideo(DeviceChannel channel)
        {
            if (!ValidateVideoRenderer())
            {
                return;
            }

            // The video source is disposed only after the video dialog closes, because the
            // dialog's view model uses it for the whole time it is shown.
            using (var source = new VideoSource())
            {
                var connection = Globals.CurrentSession.Connection.GetConnectionArgs();
                // Connects to the channel's default substream with the session's connection
                // arguments. A non-zero code means failure.
                var errorCode = source.Connect(channel.Id, Clt.SubstreamMode.Default, connection);
                if (errorCode != 0)
                {
                    // A failed connect only warns; the video dialog still opens afterwards.
                    DialogUtils.ShowWarning(CSException.GetErrorMessage(errorCode));
                }
                var viewModel = new VideoViewModel(source, channel);

                using (var dialog = new VideoDialogView())
                {
                    dialog.ViewModel = new VideoDialogViewModel(viewModel);
                    DialogUtils.ShowDialogView(dialog);
                }
            }
        }

        /// <summary>
        /// Orders items so that each item comes after all its descendants, which lets children be
        /// deleted before their parents. The getId and getParentId delegates define the tree, and
        /// the optional comparer is used for both ids and parent ids (null means the default
        /// comparer).
        /// </summary>
        public static List<T> SortForDeletion<T, TId>(List<T> items, Func<T, TId> getId, Func<T, TId> getParentId, EqualityComparer<TId> comparer = null)
        {
            // Groups children under their parent id so Visit can find an item's children in one
            // lookup.
            var itemsByParentLookup = items.ToLookup(getParentId, x => x, comparer: comparer);
            var sortedList = new List<T>();
            var visited = new HashSet<TId>(comparer);
            // Ids present in the list; an item whose parent id is not among them is treated as a
            // root.
            var validParentIds = items.Select(getId).ToHashSet(comparer);

            // Depth-first post-order walk: all children are visited and added before the item
            // itself is added.
            void Visit(T item)
            {
                var itemId = getId(item);

                // Skips ids already emitted, so an id that appears twice in the list is added only
                // once.
                if (visited.Contains(itemId))
                {
                    return;
                }

                foreach (var child in itemsByParentLookup[itemId])
                {
                    Visit(child);
                }

                visited.Add(itemId);
                sortedList.Add(item);
            }

            // Example: A(id 1, parent 0), B(id 2, parent 1), C(id 3, parent 2). Only A is a root
            // because 0 is not an id in the list; visiting A reaches B and then C, giving the
            // result C, B, A. Items whose parent chain loops back within the list have no root and
            // are not emitted.
            foreach (var root in items.Where(x => !validParentIds.Contains(getParentId(x))))
            {
                Visit(root);
            }

            return sortedList;
        }

        /// <summary>
        /// Tries to turn a failed update result into a specific license message. It returns false
        /// when the error code is not one of the two handled here, or when the message cannot be
        /// built, so the caller falls back to the generic error text.
        /// </summary>
        public static bool TryProcessError(UpdateRequest request, UpdateResult response, out string message)
        {
            try
            {
                message = null;

                switch (response.ErrorCode)
                {
                    // For this code the message comes from the session's active channel count. It
                    // first lists the licenses that count exceeds; if none are exceeded, it falls
                    // back to the generic IP-camera shortage message.
                    case -2127167327:
                        {
                            var licenseCounter = Globals.CurrentSession.DataManager.Do(x => x.GetActiveChannelCount());
                            var exceedingLicenses = CalculateExceedingLicenses(Globals.CurrentSession, licenseCounter);
                            if (exceedingLicenses.Any())
                            {
                                message = GetExceedingLicensesMessage(exceedingLicenses);
                                return true;
                            }

                            message = ServerHelpers.GetNotEnoughLicensesMessage(Globals.CurrentSession.License, ModelLicenses.IPCameras);
                            return true;
                        }

                    // For this code the failing object is found through the result's cookie, and
                    // the license to report depends on that object's device model.
                    case -2127167325:
                        {
                            var cookie = response.Cookie;
                            var requestObject = request.UpdateRequestObjects.FirstOrDefault(x => x.Cookie == cookie);
                            // No request object matches the cookie, so there is no object to base
                            // a license message on.
                            if (requestObject == null)
                            {
                                return false;
                            }

                            Device device;

                            switch (requestObject.CSObject)
                            {
                                // Application units are reported against the IP-camera license.
                                case ClientUnit { UnitType: ClientUnitType.ApplicationUnit }:
                                    message = ServerHelpers.GetNotEnoughLicensesMessage(Globals.CurrentSession.License, ModelLicenses.IPCameras);
                                    return !string.IsNullOrWhiteSpace(message);
                                case DeviceChannel { ParentId: var deviceId }:
                                    // A negative parent id is not looked up in the cache; the last
                                    // Device in the same request is taken as the channel's parent
                                    // instead.
                                    if (deviceId < 0)
                                    {
                                        var lastDevice = request.UpdateRequestObjects.LastOrDefault(x => x.CSObject is Device);
                                        if (lastDevice == null)
                                        {
                                            return false;
                                        }

                                        device = lastDevice.CSObject as Device;
                                    }
                                    else
                                    {
                                        device = Globals.CurrentSession.DataReader.GetCachedItem<Device>(deviceId);
                                    }

                                    break;
                                // A device being saved is used directly as the source of the
                                // model.
                                case Device device1:
                                    device = device1;
                                    break;
                                default:
                                    device = null;
                                    break;
                            }

                            if (device == null)
                            {
                                return false;
                            }

                            // The device's model decides which license applies; a model missing
                            // from the cache ends the attempt with false.
                            var model = Globals.CurrentSession.DataReader.GetCachedItem<DeviceModelWrapper>(device.ModelId);
                            if (model == null)
                            {
                                return false;
                            }

                            var license = model.GetModelLicenses();
                            // A model without a specific license (the default value) yields no
                            // message.
                            if (license == default)
                            {
                                return false;
                            }

                            message = ServerHelpers.GetNotEnoughLicensesMessage(Globals.CurrentSession.License, license);
                            return !string.IsNullOrWhiteSpace(message);
                        }
                }

                return false;
            }
            catch
            {
                message = null;
                return false;
            }
        }

        /// <summary>
        /// Sets IsEnabled on every object that supports it and sends all of them in one request.
        /// Objects that do not implement IEnableable are skipped.
        /// </summary>
        public static bool UpdateEnabled(IEnumerable<ICSObject> csObjects, bool enabled)
        {
            var request = new UpdateRequest();

            foreach (var item in csObjects)
            {
                if (item is IEnableable serverObject)
                {
                    // The flag is changed on the caller's own objects before sending, so they keep
                    // the new value even if the update then fails.
                    serverObject.IsEnabled = enabled;
                    request.UpdateRequestObjects.Add(item.ToUpdateRequestObject());
                }
            }

            var response = UpdateObjects(request);

            // True only when the server call returned and reported error code 0. A null response
            // means an exception was already shown to the user.
            return response != null && response.ErrorCode == 0;
        }

        public static UpdateResult UpdateObjects(UpdateRequest request, DatabaseType databaseType = DatabaseType.Main, Func<UpdateRequest, UpdateResult, bool> isErrorHandled = null)
        {
            // Wraps the single request in a one-item batch and returns its result, or null when
            // the batch failed with an exception.
            return UpdateObjects(new List<UpdateRequest> { request }, databaseType, isErrorHandled)?.FirstOrDefault();
        }

        public static List<UpdateResult> UpdateObjects(List<UpdateRequest> requests, DatabaseType databaseType = DatabaseType.Main, Func<UpdateRequest, UpdateResult, bool> isErrorHandled = null)
        {
            foreach (var request in requests)
            {
                // Every request is checked before anything is sent, so none of the batch goes out
                // if a check throws.
                CheckRequest(request);
            }

            try
            {
                // The loop below pairs results with requests by index, so it relies on one result
                // per request in the same order.
                var results = Globals.CurrentSession.DataManager.UpdateObjects(databaseType, requests);

                for (int i = 0; i < requests.Count; i++)
                {
                    var request = requests[i];
                    var result = results[i];
                    if (result.ErrorCode != 0)
                    {
                        // The caller's handler gets the first chance; returning true suppresses
                        // the standard error dialog for that result.
                        if (isErrorHandled == null || !isErrorHandled(request, result))
                        {
                            // Stays empty when no request object matches the result's cookie, so
                            // the dialog then names no operation.
                            var formattedUpdateRequest = string.Empty;
                            // A license-specific message from TryProcessError takes precedence
                            // over the generic text for the error code.
                            if (!TryProcessError(request, result, out var error))
                            {
                                error = CSException.GetErrorMessage(result.ErrorCode);
                            }

                            var cookie = result.Cookie;
                            var requestObject = request.UpdateRequestObjects.FirstOrDefault(x => x.Cookie == cookie);
                            if (requestObject != null)
                            {
                                var item = requestObject.CSObject;
                                var resource = item as IResource;
                                // Four forms: new or existing object, each either as a resource
                                // (type and title) or as a bare object type. Only the
                                // existing-object forms include the id.
                                var operationTarget = requestObject.OperationType == RequestOperationType.New
                                    ? (resource != null
                                        ? string.Format(Resources.Utils_UpdateObjects_RequestOperationType_IsNew_Resource_Format, resource.Type, resource.Title)
                                        : string.Format(Resources.Utils_UpdateObjects_RequestOperationType_IsNew_NoResource_Format, item.ObjectType))
                                    : (resource != null
                                        ? string.Format(Resources.Utils_UpdateObjects_RequestOperationType_NotNew_Resource_Format, resource.Type, resource.Id, resource.Title)
                                        : string.Format(Resources.Utils_UpdateObjects_RequestOperationType_NotNew_NoResource_Format, item.ObjectType, item.Id));

                                // Wraps the target description in a phrase that names the
                                // operation; unknown operation types use the default wording.
                                switch (requestObject.OperationType)
                                {
                                    case RequestOperationType.Update:
                                        formattedUpdateRequest = string.Format(Resources.Utils_UpdateObjects_OperationType_Update, operationTarget);
                                        break;
                                    case RequestOperationType.Delete:
                                        formattedUpdateRequest = string.Format(Resources.Utils_UpdateObjects_OperationType_Delete, operationTarget);
                                        break;
                                    case RequestOperationType.New:
                                        formattedUpdateRequest = string.Format(Resources.Utils_UpdateObjects_OperationType_New, operationTarget);
                                        break;
                                    default:
                                        formattedUpdateRequest = string.Format(Resources.Utils_UpdateObjects_OperationType_Default, operationTarget);
                                        break;
                                }
                            }

                            // One error dialog is shown per failed result that was not handled, so
                            // a batch with several failures shows several dialogs in turn.
                            DialogUtils.ShowError(
                                string.Format(Resources.Utils_UpdateObjects_Error_Text, formattedUpdateRequest, result.ErrorCode, error),
                                Resources.Utils_UpdateObjects_Server_Error,
                                Resources.Utils_UpdateObjects_Error);
                        }
                    }
                }

                return results;
            }
            catch (GarvanexException ex)
            {
                // The server's error code is taken from an inner CSException when there is one;
                // otherwise 0 is shown.
                var csEx = ex.InnerException as CSException;
                DialogUtils.ShowError(
                    string.Format(Resources.Utils_UpdateObjects_Error_Text, string.Empty, csEx?.ErrorCode ?? 0, ex.Message),
                    Resources.Utils_UpdateObjects_Server_Error,
                    Resources.Utils_UpdateObjects_Error);
            }

            // Reached only after a GarvanexException. Callers must treat null as failure; the error has
            // already been shown to the user.
            return null;
        }
        /// <summary>
        /// <see cref="UpdateObjects(List{UpdateRequest}, DatabaseType, Func{UpdateRequest, UpdateResult, bool})"/>
        /// after the caller's first await; the requests go out on the caller's (UI) thread, which the
        /// error dialogs need. Null when the server call failed.
        /// </summary>
        public static async Task<List<UpdateResult>> UpdateObjectsAsync(List<UpdateRequest> requests, DatabaseType databaseType, CancellationToken cancellationToken = default)
        {
            // Yielding returns control to the caller first; the continuation then runs the
            // synchronous update on the captured context.
            await Task.Yield();
            // Cancellation is checked only once, after the yield and before sending; once the
            // update starts, it runs to completion.
            cancellationToken.ThrowIfCancellationRequested();
            return UpdateObjects(requests, databaseType);
        }

/// <summary>
/// Single-request form of the batch call; a null batch result propagates as null.
/// </summary>
public static async Task<UpdateResult> UpdateObjectsAsync(UpdateRequest request, DatabaseType databaseType, CancellationToken cancellationToken = default) {
            return (await UpdateObjectsAsync(new List<UpdateRequest>
            {
                request
            }, databaseType, cancellationToken))?.FirstOrDefault();
        }

        public static async Task<UpdateResult> UpdateObjectsAsync(UpdateRequest request, CancellationToken cancellationToken = default)
        {
            // Uses the main database.
            return await UpdateObjectsAsync(request, DatabaseType.Main, cancellationToken);
        }

        public static CsObjectViewDialogResult CopyObject(ResourceContext context)
        {
            // The source is cloned and given a fresh id from the session's generator, so the
            // editor treats the copy as a separate object and not as the source.
            var obj = (ICSObject)context.Source.Clone();
            obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();

            return EditCSObject(obj, context);
        }

        /// <summary>
        /// Opens the type's default editor in create mode and returns that dialog's result, or null
        /// when the type has no default view.
        /// </summary>
        private static CsObjectViewDialogResult CreateCSObject(Type objectType, ResourceContext context)
        {
            var info = objectType.GetCsObjectInfo();
            if (info.DefaultViewType != null)
            {
                using (var view = (IView)Activator.CreateInstance(info.DefaultViewType))
                {
                    // The view's view model must provide an object editor; the context is set
                    // before CreateObject so the new object is created in that context.
                    var editor = ((ICsObjectEditorProvider)view.ViewModel).CsObjectEditor;
                    editor.Context = context;
                    editor.CreateObject();

                    return (CsObjectViewDialogResult)DialogUtils.ShowDialogView(view);
                }
            }

            return null;
        }

        /// <summary>
        /// For each channel being deleted that still has a parent, it adds a clone whose ParentId
        /// is 0 to the same request.
        /// </summary>
        private static void FixUpdateRequest(UpdateRequest request)
        {
            // Iterates over a copy because the loop adds to the request's object collection, which
            // cannot change while it is being enumerated.
            foreach (var requestObject in request.UpdateRequestObjects.ToList())
            {
                if (requestObject.OperationType == RequestOperationType.Delete && requestObject.CSObject.ObjectType == CSObjectTypes.Channel)
                {
                    if (requestObject.CSObject is DeviceChannel { ParentId: not 0 } channel)
                    {
                        var clone = channel.CloneEx();
                        clone.ParentId = 0;
                        request.UpdateRequestObjects.Add(clone.ToUpdateRequestObject());
                    }
                }
            }
        }

        /// <summary>
        /// Picks one resource of the session cache that passes the filter.
        /// </summary>
        private static bool SelectAddableResource(ref IResource resource,
            string caption, string tableCaption,
            Func<IResource, bool> filter,
            IResource defaultResource, List<ResourceType> newResourceTypes, bool isNewAvailable, ResourceContext context)
        {
            // Without a context, the main database is used.
            var databaseType = context?.DatabaseType ?? DatabaseType.Main;
            // The filter is applied to the resource cache each time the list is read, so later
            // cache refreshes show up in the picker.
            return SelectAddableResource(ref resource, caption, tableCaption,
                () => Globals.CurrentSession.DataReader.GetCache<Resource>(databaseType).Values.Cast<IResource>().Where(filter).ToList(),
                defaultResource, newResourceTypes, isNewAvailable, context);
        }

        /// <summary>
        /// Id form of the filtered pick: 0 stands for no resource.
        /// </summary>
        private static bool SelectAddableResource(ref int resourceId,
            string caption, string tableCaption,
            Func<IResource, bool> filter,
            IResource defaultResource, List<ResourceType> newResourceTypes, bool isNewAvailable, ResourceContext context)
        {
            // Picks start from the default entry when the id is 0, otherwise from the cached
            // resource with that id, which may be null if it is not cached.
            var id = resourceId;
            IResource resource = id == 0 ? defaultResource : Globals.CurrentSession.DataReader.GetCachedItem<Resource>(id, context?.DatabaseType ?? DatabaseType.Main);
            // On failure or cancel the caller's id is left unchanged.
            if (!SelectAddableResource(ref resource, caption, tableCaption, filter, defaultResource, newResourceTypes, isNewAvailable, context))
            {
                return false;
            }

            // A null selection is written back as 0.
            resourceId = resource?.Id ?? 0;
            return true;
        }

        public static bool SelectAddableResource(ref IResource resource,
            string caption, string tableCaption,
            Func<IEnumerable<IResource>> getResources,
            IResource defaultResource, List<ResourceType> newResourceTypes, bool isNewAvailable, ResourceContext context)
        {
            // Adapts a parameterless source to the data-set form by ignoring the data set
            // argument.
            return SelectAddableResource(ref resource, caption, tableCaption, _ => getResources(), defaultResource, newResourceTypes, isNewAvailable, context);
        }

        private static bool SelectAddableResource(ref IResource resource,
            string caption, string tableCaption,
            Func<CsObjectDataSet, IEnumerable<IResource>> getResourcesDelegate,
            IResource defaultResource, List<ResourceType> newResourceTypes, bool isNewAvailable, ResourceContext context)
        {
            // The default entry, when given, is always the first item, ahead of the list the
            // delegate returns for the context's data set (null without a context).
            var viewModel = new SelectSingleResourceSelectorViewModel(() => defaultResource != null ? new[] { defaultResource }.Concat(getResourcesDelegate(context?.DataSet)) : getResourcesDelegate(context?.DataSet))
            {
                Caption = caption
            };

            if (resource != null)
            {
                // Ref parameters cannot be captured by a lambda, so the current value is copied
                // into a local first.
                var resourceRef = resource;
                // The preselection matches by id, so an equal object from a newer cache read is
                // selected even if it is a different instance.
                viewModel.Current = viewModel.Items.FirstOrDefault(x => x.Id == resourceRef.Id);
            }

            if (isNewAvailable && newResourceTypes != null)
            {
                // Only types whose object info allows creation get a create action, and only when
                // creation is both requested and given types.
                foreach (var resourceType in newResourceTypes.Where(x => x.GetCsObjectInfo().IsNewAllowed))
                {
                    viewModel.AddCreateAction(resourceType.ToCSObjectTypes());
                }
            }

            using (var view = new ViewWrapper
            {
                View = new ResourceView { ViewModel = viewModel, TableCaption = tableCaption },
                ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.ResourceManagement
            })
            {
                // A request for a new object takes priority over any row the user selected.
                if ((CsObjectViewDialogResult)DialogUtils.ShowDialogView(view) is var dialogResult && dialogResult.IsNewRequested)
                {
                    var objectType = dialogResult.CsObjectCreationParameters;
                    var createResult = CreateCSObject(objectType, context);
                    // A falsy create result means the editor was cancelled, and the method then
                    // returns false with the caller's resource unchanged.
                    if (createResult)
                    {
                        // The created object is read back by the id the editor returned: from the
                        // context's data set in a wizard (First throws if it is missing there),
                        // else from the session cache.
                        resource = context?.DataSet == null
                            ? Globals.CurrentSession.DataReader.GetCachedItem<Resource>(createResult.Id)
                            : context.DataSet.GetCollection<ICsObjectRow<IResource>>().First(x => x.CsObject.Id == createResult.Id).CsObject;
                        return true;
                    }

                    return false;
                }

                // The ref is set to the current row even when the dialog is cancelled; the
                // returned result tells callers whether to use it.
                resource = viewModel.Current;
                return viewModel.Result;
            }
        }
    }
}

/*
 * Static helpers that drive the shell's edit, assign, create and delete actions on server objects.
 * Most mutators change the passed objects in place, wrap them in one UpdateRequest and hand it to
 * UpdateObjects, reporting success only for a non-null result with NoError. The dialog helpers
 * build a view, load or create the object through its editor, show it with DialogUtils and replace
 * a null result with an empty one. Deletion runs in a fixed order: refresh the session cache,
 * collect the objects and their dependants, ask the user, fix the request up, and only then send
 * it. The motion-detection check sits between the recording-config assignments and their updates
 * and can veto them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Shell.Views.TableViews.Audit;
using Garvanex.Shell.Views.TableViews.Audit.Filter;
using Garvanex.Shell.Views.Wizards.CopyDevices;
using Garvanex.Shell.Views.Wizards.MultipleDevices;
using Garvanex.Views;
using System.Threading.Tasks;
using System.Threading;
using CentralServer;
using DevExpress.XtraEditors;
using Garvanex.Maps;
using Trace = System.Diagnostics.Trace;
using UpdateRequest = CentralServer.UpdateRequest;
using DatabaseType = CentralServer.DatabaseType;

namespace Garvanex.Shell.Views.Common
{
	public static partial class Utils
	{
		/// <summary>
		/// For each edited resource whose new title is already held by a different object of the
		/// same type in entitySet, queues a clone with a fresh GUID title in
		/// TempUpdateRequestObjects. Example: A (Id 1, "Cam1") and B (Id 2, "Cam2") exist, and the
		/// request renames A to "Cam2". The lookup gives [2], which lacks 1, so a temporary copy of
		/// A is added.
		/// </summary>
		public static void AddTempTitles(this UpdateRequest request, IReadOnlyEntitySet entitySet)
		{
			var requestObjects = request.UpdateRequestObjects;
			// Title-to-id lookups are cached per entity map, so each resource type's lookup is
			// built at most once per call.
			var titleLookups = new Dictionary<object, ILookup<string, int>>();
			foreach (var requestObject in requestObjects)
			{
				if (requestObject.OperationType != RequestOperationType.Edit)
				{
					continue;
				}

				var resource = requestObject.CSObject as IResource;
				// A resource that already has a temporary entry, by CSObjectComparer, is not
				// queued twice.
				if (resource == null || request.TempUpdateRequestObjects.Any(x => CSObjectComparer.Default.Equals(x.CSObject, resource)))
				{
					continue;
				}

				var entityMap = entitySet.GetValueOrDefault(resource.GetType());
				if (entityMap == null)
				{
					continue;
				}

				if (!entitySet.TryGetItem(resource.GetType(), resource.Id, out var existing))
				{
					return;
				}

				// An unchanged title cannot clash, so no temporary entry is needed.
				if (string.Equals(((IResource)existing).Title, resource.Title, StringComparison.Ordinal))
				{
					continue;
				}

				// The lookup reflects the titles in entitySet, not the titles being sent. A title
				// nobody holds gives an empty array and is skipped.
				var ids = titleLookups.GetOrCreate(entityMap, () => entityMap.Objects.OfType<IResource>().ToLookup(x => x.Title, x => x.Id))[resource.Title].ToArray();
				if (ids.Length != 0 && !ids.Contains(resource.Id))
				{
					var tempResource = (IResource)((ICloneable)resource).Clone();
					tempResource.Title = Guid.NewGuid().ToString("D");
					request.TempUpdateRequestObjects.Add(tempResource.ToUpdateRequestObject());
				}
			}
		}

		public static bool AssignFailoverClusterId(IList<Server> servers, int failoverClusterId)
		{
			var request = new UpdateRequest();
			foreach (var server in servers)
			{
				// The servers are changed in place, so they keep the new cluster id even when the
				// update fails.
				server.FailoverClusterId = failoverClusterId;
				request.UpdateRequestObjects.Add(server.ToUpdateRequestObject());
			}

			var result = UpdateObjects(request);

			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}

		/// <summary>
		/// The outcome comes from the view model's Result, not from how the dialog was closed.
		/// </summary>
		public static bool AssignGroup(CSObjectTypes resourceType, IList<IResource> resources)
		{
			var model = new AddToGroupSelectorViewModel(resourceType, resources);
			using(var wrapper = new ViewWrapper())
			{
				var view = new ResourceView() { ViewModel = model, TableCaption = Garvanex.Shell.Properties.Resources.Utils_AssignGroup_TableCaption };
				wrapper.View = view;
				wrapper.ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Ok;
				DialogUtils.ShowDialogView(wrapper);
				return model.Result;
			}
		}

		public static bool AssignRecordingConfigId(IList<DeviceChannel> channels, int recordingConfigId)
		{
			// The ids are set before the check because CheckMotionDetection reads RecordingGroupId
			// from the channels. If the user declines, the channels keep the new id but nothing is
			// sent.
			foreach(var channel in channels)
			{
				channel.RecordingGroupId = recordingConfigId;
			}

			// Only the main-stream config is checked here.
			if (!CheckMotionDetection(channels, Globals.CurrentSession.DataReader.GetCache<Device>(), true, false))
			{
				return false;
			}

			var request = new UpdateRequest();
			foreach(var channel in channels)
			{
				request.UpdateRequestObjects.Add(channel.ToUpdateRequestObject());
			}

			var result = UpdateObjects(request);
			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}

		public static bool AssignServer(IEnumerable<Device> devices)
		{
			IResource server = null;
			// When SelectServerForDevice returns false, no device is changed or sent.
			if (!SelectServerForDevice(ref server, true, true))
			{
				return false;
			}

			var request = new UpdateRequest();
			foreach (var device in devices)
			{
				device.ParentId = server.Id;
				request.UpdateRequestObjects.Add(device.ToUpdateRequestObject());
			}

			var result = UpdateObjects(request);
			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}

		public static bool AssignSubstreamRecordingConfigId(IList<DeviceChannel> channels, int recordingConfigId)
		{
			foreach (var channel in channels)
			{
				channel.SubstreamRecordingGroupId = recordingConfigId;
			}

			// Only the substream config is checked here, mirroring AssignRecordingConfigId.
			if (!CheckMotionDetection(channels, Globals.CurrentSession.DataReader.GetCache<Device>(), false, true))
			{
				return false;
			}

			var request = new UpdateRequest();
			foreach (var channel in channels)
			{
				request.UpdateRequestObjects.Add(channel.ToUpdateRequestObject());
			}

			var result = UpdateObjects(request);
			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}

		public static bool CheckIfRecordingConfigIsApplicable(this DeviceChannel channel, StreamType streamType)
		{
			// True for every channel except those of the built-in file-based replication model.
			return channel.DeviceModelId != BuiltInDeviceModels.FileBasedReplication;
		}

		/// <summary>
		/// Checks the recording configs of the channels (the main-stream one and/or the substream one)
		/// against the channels' motion detection: when a config alerts on motion but its channel
		/// detects none, the user is asked whether to go on. True when nothing clashes or the user
		/// agrees.
		/// </summary>
		public static bool CheckMotionDetection(IList<DeviceChannel> channels, IReadOnlyEntityMap<Device> devices, bool checkMainStream, bool checkSubstream)
		{
			// Works on a copy of the session cache, so the lookups below see one consistent
			// snapshot.
			var cache = Globals.CurrentSession.DataReader.CopyCache();
			var clashing = new List<string>();
			foreach (var channel in channels)
			{
				// Only channels with motion detection Off can clash. Channels that detect motion
				// are skipped.
				if (channel.MDMode != MotionDetectorModes.Off)
				{
					continue;
				}

				var configIds = new List<int>();
				if (checkMainStream)
				{
					configIds.Add(channel.RecordingGroupId);
				}

				if (checkSubstream)
				{
					configIds.Add(channel.SubstreamRecordingGroupId);
				}

				// Id 0 means no config and is ignored, as are ids missing from the cache. Example:
				// an Off channel with RecordingGroupId 5, whose profile alerts on motion, clashes.
				if (configIds.Where(x => x != 0).Select(x => cache.GetItemOrDefault<RecordingConfig>(x)).Any(x => x != null && CheckMotionDetection(x, cache)))
				{
					// Lists the entry as "device title / channel title" when the parent device is
					// known, else just the channel title.
					clashing.Add(devices.TryGetValue(channel.ParentId, out var device) ? device.Title + " / " + channel.Title : channel.Title);
				}
			}

			if (clashing.Count == 0)
			{
				return true;
			}

			return DialogUtils.ShowConfirmation(
				string.Format(Resources.Utils_CheckMotionDetection_Question_Format, string.Join("\n", clashing)),
				null,
				Resources.Utils_CheckMotionDetection_Caption,
				MessageBoxIcon.Question,
				null) == DialogResult.Yes;
		}

		/// <summary>
		/// True when the config's recording profile, or any profile used by its schedule items,
		/// alerts on motion. A direct profile id takes precedence: when it is set, the schedule is
		/// not looked at, even if that profile does not alert.
		/// </summary>
		public static bool CheckMotionDetection(RecordingConfig recordingConfig, IReadOnlyEntitySet cache)
		{
			// Groups every schedule item in the cache by its resource id. A schedule with no items
			// gives an empty group and so false.
			var schedules = cache.GetReadOnlyEntityMap<RecordingScheduleItem>().Values.ToLookup(x => x.ResourceId);

			if (recordingConfig.RecordingProfileId != 0)
			{
				var profile = cache.GetItemOrDefault<RecordingProfile>(recordingConfig.RecordingProfileId);
				if (profile != null && profile.AlertOnMotion)
				{
					return true;
				}
			}
			else if (recordingConfig.ScheduleId != 0)
			{
				if (schedules[recordingConfig.ScheduleId].Where(x => x.RecordingProfileResourceId != 0).Select(x => cache.GetItemOrDefault<RecordingProfile>(x.RecordingProfileResourceId)).Where(x => x != null).Any(profile => profile.AlertOnMotion))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gives every created or edited resource with FolderId 0 the session's default folder,
		/// writing a trace line for each one.
		/// </summary>
		public static void CheckRequest(this UpdateRequest request)
		{
			foreach(var requestObject in request.UpdateRequestObjects)
			{
				if (requestObject.OperationType == RequestOperationType.Create || requestObject.OperationType == RequestOperationType.Edit)
				{
					var resource = requestObject.CSObject as IResource;
					if (resource != null && resource.FolderId == 0)
					{
						Trace.Write($"Unassigned FolderId for {resource.Type} {resource.Title}#{resource.Id}");
						resource.FolderId = Globals.CurrentSession.DefaultFolderId;
					}
				}
			}
		}

		public static ViewDialogResult CreateCopyDevices(ResourceContext context)
		{
			using(var view = new CopyMultipleDeviceView())
			{
				var viewModel = new CopyMultipleDeviceViewModel() { Context = context };
				view.ViewModel = viewModel;
				// A null dialog result becomes an unsuccessful ViewDialogResult.
				return DialogUtils.ShowDialogView(view) ?? new ViewDialogResult(false);
			}
		}

		[NotNull]
		public static CsObjectViewDialogResult CreateCSObject(CsObjectCreationParameters csObjectCreationParameters, ResourceContext context)
		{
			if(csObjectCreationParameters == null)
			{
				throw new ArgumentNullException(nameof(csObjectCreationParameters));
			}

			// The editor view type comes from the parameters, and its view model must provide an
			// ICsObjectEditorProvider or the cast throws.
			using(var view = (IView)Activator.CreateInstance(csObjectCreationParameters.ViewType))
			{
				var editor = ((ICsObjectEditorProvider)view.ViewModel).CsObjectEditor;
				if(context == null)
				{
					context = new ResourceContext();
				}

				// The handler is added to the caller's context when one is passed, so reusing a
				// context across calls adds it again each time.
				context.AfterCreate += csObjectCreationParameters.AfterCreate;
				// ContextAction runs after the AfterCreate subscription and before the editor gets
				// the context, so it can adjust what the editor sees.
				csObjectCreationParameters.ContextAction?.Invoke(context);
				editor.Context = context;

				editor.CreateObject();

				// As with the other dialogs this cast result is replaced when null, matching the
				// NotNull mark.
				return (CsObjectViewDialogResult)DialogUtils.ShowDialogView(view) ?? new CsObjectViewDialogResult();
			}
		}

		/// <summary>
		/// Returns null when the dependency query fails or the user does not answer Yes. Otherwise
		/// it returns the confirmed and fixed-up request, still unsent.
		/// </summary>
		public static async Task<UpdateRequest> CreateDeleteRequestWithDependenciesAsync(IList<ICSObject> objects, DatabaseType databaseType, bool checkDependencies, Func<bool, string> getDialogIdDelegate, CancellationToken cancellationToken = default)
		{
			var request = new UpdateRequest();

			// Task.Run moves the cache refresh off the calling thread, and it is awaited before
			// anything is collected.
			await Task.Run(() => Globals.CurrentSession.DataReader.RefreshAllAsync(cancellationToken), cancellationToken);

			var result = FillDeleteRequest(objects, request, databaseType, checkDependencies, out var dependenciesAdded);

			if(!result)
			{
				return null;
			}

			// The dialog id depends on whether dependants were added, so the delegate gets that
			// flag.
			var dialogResult = ShowDeletionConfirmation(request, dependenciesAdded, getDialogIdDelegate(dependenciesAdded));

			if(dialogResult != DialogResult.Yes)
			{
				return null;
			}

			FixUpdateRequest(request);

			return request;

		}

		/// <summary>
		/// Deletes one object of the main database, and the objects that depend on it once the user
		/// agrees; true when the server deleted them.
		/// </summary>
		public static async Task<bool> DeleteWithDependenciesAsync(ICSObject csObject)
		{
			// The id delegate always yields null, so the confirmation gets no dialog id.
			var request = await CreateDeleteRequestWithDependenciesAsync(new List<ICSObject> { csObject }, DatabaseType.Main, true, _ => null);
			// Nothing is sent when the request is null, which also reports false.
			var result = request == null ? null : UpdateObjects(request);
			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}

		/// <summary>
		/// Puts a delete of every object into the request; with <paramref name="checkDependencies"/>
		/// the server is asked for the objects that depend on the resources among them, and those
		/// (other than plain resources) are deleted too, which <paramref name="dependenciesAdded"/>
		/// tells. False when the server could not be asked.
		/// </summary>
		public static bool FillDeleteRequest(IList<ICSObject> objects, UpdateRequest request, DatabaseType databaseType, bool checkDependencies, out bool dependenciesAdded)
		{
			dependenciesAdded = false;
			var allItems = new List<ICSObject>();
			// Duplicates by CSObjectComparer are dropped, keeping first-occurrence order. Example:
			// [A, A, B] becomes [A, B].
			var seen = new HashSet<ICSObject>(CSObjectComparer.Default);
			foreach (var item in objects)
			{
				if (seen.Add(item))
				{
					allItems.Add(item);
				}
			}

			var resources = objects.OfType<IResource>().ToList();
			if (checkDependencies && resources.Count > 0)
			{
				var dependantsRequest = new ObjectRequestEx { RequestType = ObjectRequestEx.Type.DependantObjectRequest, DatabaseType = databaseType };
				dependantsRequest.Resources.AddRange(resources);

				ObjectResult dependants;
				try
				{
					// On a GarvanexException an error is shown and false is returned before
					// anything is added to the request.
					dependants = Globals.CurrentSession.DataManager.GetObjects(dependantsRequest);
				}
				catch (Garvanex.Infrastructure.Exceptions.GarvanexException ex)
				{
					DialogUtils.ShowError(ex.Message, Resources.Resources_ResourceTableViewModel_DeleteSelected_RequestFailed, Resources.ResourceTableViewModel_DeleteSelected_Question_Title);
					return false;
				}

				// Sorts the returned dependants into per-type maps. The plain Resource map is
				// skipped.
				var entitySet = ServerDataExtensions.CreateEntitySet(false);
				entitySet.Synchronize(dependants, true);
				foreach (var pair in entitySet)
				{
					if (pair.Key == typeof(Resource))
					{
						continue;
					}

					foreach (var csObject in pair.Value.Objects)
					{
						// A dependant already in the list is not added again and does not set
						// dependenciesAdded. Example: inputs [A, B] and dependants [B, C] add only
						// C and set the flag.
						if (seen.Add(csObject))
						{
							allItems.Add(csObject);
							dependenciesAdded = true;
						}
					}
				}
			}

			foreach (var csObject in allItems)
			{
				request.UpdateRequestObjects.Add(csObject.ToDeleteRequestObject());
			}

			return true;
		}

		public static ViewDialogResult CreateMultipleIpDevices()
		{
			using (var view = new MultipleDeviceView())
			{
				// A null dialog result becomes an unsuccessful ViewDialogResult.
				return DialogUtils.ShowDialogView(view) ?? new ViewDialogResult(false);
			}
		}

		public static bool CreateReplications([NotNull] DeviceModel model, [NotNull] IList<DeviceChannel> channels, int serverId, int recordingGroupId, int storageId, int folderId, Dictionary<string, object> configuration)
		{
			if(model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			if(channels == null)
			{
				throw new ArgumentNullException(nameof(channels));
			}

			// The deep copy holds the existing devices and replication channels. The empty edited
			// set below collects what this call creates, and both get indices for the uniqueness
			// lookups.
			var mergedDataSet = Globals.CurrentSession.DataReader.DeepCopyCache(new[] { CSObjectTypes.Device, CSObjectTypes.ReplicationChannel });

			foreach(var entityMap in mergedDataSet.Values)
			{
				entityMap.CreateIndices();
			}

			var editedEntitySet = ServerDataExtensions.CreateEntitySet(new[] { CSObjectTypes.Device, CSObjectTypes.ReplicationChannel });
			foreach(var entityMap in editedEntitySet.Values)
			{
				entityMap.CreateIndices();
			}

			var uniqueStringManager = new ResourceUniqueStringsManager();
			uniqueStringManager.ResourceTitleUniquenssStrategy = new ResourceNamingStrategy();

			var request = new UpdateRequest();
			foreach(var channel in channels)
			{
				// Uniqueness is checked against both sets, so titles given earlier in this loop
				// count as taken too.
				var deviceTitle = uniqueStringManager.GetUniqueValue<Device, string>(new[] { editedEntitySet, mergedDataSet }, x => x.Title, string.Format(Garvanex.Shell.Properties.Resources.Utils_CreateReplications_DeviceTitle_Format, channel.Title), uniqueStringManager.ResourceTitleUniquenssStrategy);

				// Each source channel yields one new device under the given server, with the
				// model's capabilities as its config flags.
				var device = new Device
				{
					Id = Globals.CurrentSession.IdGenerator.GetNextId(),
					ModelId = model.Id,
					ConfigFlags = model.Capabilities,
					Title = deviceTitle,
					ParentId = serverId,
					FolderId = folderId
				};

				editedEntitySet[typeof(Device)].AddObject(device.Id, device);
				request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, device));

				// The channel title is made unique starting from the device title.
				var channelTitle = uniqueStringManager.GetUniqueValue<DeviceChannel, string>(new[] { editedEntitySet, mergedDataSet }, x => x.Title, deviceTitle, uniqueStringManager.ResourceTitleUniquenssStrategy);

				// An empty or null configuration gives null ConfigurationData. Otherwise it is
				// serialized anew for each channel.
				var configurationData = configuration != null && configuration.Any()
					? VMSManagedDevices.Serialization.ConfigSerializer.Default.Serialize(configuration)
					: null;
				var deviceChannel = new DeviceChannel
				{
					Id = Globals.CurrentSession.IdGenerator.GetNextId(),
					ParentId = device.Id,
					ReplicationChannelId = channel.Id,
					Title = channelTitle,
					FolderId = folderId,
					RecordingGroupId = recordingGroupId,
					MainStorageId = storageId,
					ConfigurationData = configurationData
				};

				editedEntitySet[typeof(DeviceChannel)].AddObject(deviceChannel.Id, deviceChannel);
				request.UpdateRequestObjects.Add(deviceChannel.ToUpdateRequestObject());
			}

			// Every device and channel goes in one request, sent once after the loop.
			var result = UpdateObjects(request);
			return result != null && result.ErrorCode == UpdateResult.ResultCode.NoError;
		}


		public static CsObjectViewDialogResult CreateResource<T>(ResourceContext context = null) where T : ICSObject
		{
			// Forwards typeof(T) and the context to CreateCSObject.
			return CreateCSObject(typeof(T), context);
		}

		public static ViewDialogResult EditAuditQuery(AuditQuery query)
		{
			using (var view = new FilterMultiPageDialogView())
			{
				var vm = view.ViewModel.FilterViewModel;

				vm.AuditQuery = query;

				// The query must be set before Load so that the filter view model loads from it.
				vm.Load();

				// Returned as is, so the result can be null here, unlike the other dialog helpers.
				return DialogUtils.ShowDialogView(view);
			}
		}

		public static CsObjectViewDialogResult EditCSObject(ICSObject csObject, ResourceContext context = null, DialogOptions dialogOptions = null)
		{
			var sw = Stopwatch.StartNew();
			// The edit view type depends on the object's runtime type and on the object itself.
			// Without one, no dialog is shown.
			var viewType = ServerModelHelpers.GetCsObjectInfo(csObject.GetType()).GetEditViewType(csObject);
			if (viewType != null)
			{
				using(var view = (IView)Activator.CreateInstance(viewType))
				{
					var viewModel = view.ViewModel as ICsObjectEditorProvider;
					var editor = viewModel?.CsObjectEditor;

					// A view model that provides no editor still gets its dialog shown, but no
					// object is loaded into it.
					if(editor != null)
					{
						editor.Context = context;
						editor.LoadObject(csObject);
					}

					var result = (CsObjectViewDialogResult)DialogUtils.ShowDialogView(view, dialogOptions);

					return result ?? new CsObjectViewDialogResult();
				}
			}
			else
			{
				return new CsObjectViewDialogResult();
			}
		}

		/// <summary>
		/// Same steps as EditCSObject, except that it returns null rather than an empty result when
		/// the object has no edit view.
		/// </summary>
		public static CsObjectViewDialogResult EditCSObject2(ICSObject csObject, ResourceContext context = null, DialogOptions dialogOptions = null)
		{
			var sw = Stopwatch.StartNew();
			var viewType = ServerModelHelpers.GetCsObjectInfo(csObject.GetType()).GetEditViewType(csObject);
			if (viewType != null)
			{
				using (var view = (IView)Activator.CreateInstance(viewType))
				{
					var viewModel = view.ViewModel as ICsObjectEditorProvider;
					var editor = viewModel?.CsObjectEditor;

					if (editor != null)
					{
						editor.Context = context;
						editor.LoadObject(csObject);
					}

					var result = (CsObjectViewDialogResult)DialogUtils.ShowDialogView(view, dialogOptions);

					return result ?? new CsObjectViewDialogResult();
				}
			}
			else
			{
				return null;
			}
		}
	}
}

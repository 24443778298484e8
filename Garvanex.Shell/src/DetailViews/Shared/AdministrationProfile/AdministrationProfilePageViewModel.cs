/*
 * Backs a page where the administrative and global user permissions of a user or group are shown
 * as checkable items, read from and written back to that resource's user profile. Load fills the
 * items from the profile and marks that state as unchanged, while Save puts the item states back
 * into the profile and adds that profile to the update request. The groups selected in the
 * parent's membership view model also feed in: for each one, the group and its ancestors are
 * looked up, and their profile permissions are recorded as inherited. A pending flag defers
 * applying those inherited permissions to the items until the Updating event runs.
 */
namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	using CentralServer;

	using Garvanex.Data;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Infrastructure.Utililities;
	using Garvanex.Shell.Views.DetailViews.Shared.Groups;
	using Garvanex.Shell.Views.TableViews;

	public class AdministrationProfilePageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IAdministrationProfilePageViewModel
	{
		private BindingListWrapper<IResource> _groupCollection;

		[Flags]
		private enum UpdateOperationKind
		{
			None = 0,
			InheritedPermissionsUpdate = 1,
		}

		/// <summary>
		/// Cache of group information keyed by group id. Once a group is in here, LoadPermissions
		/// does no further lookups for it.
		/// </summary>
		private readonly IDictionary<int, UserGroupInfo> _userGroupInfos = new SortedDictionary<int, UserGroupInfo>();

		/// <summary>
		/// Set by every add, remove or clear of inherited permissions, and consumed by
		/// AdministrationProfilePageViewModel_Updating.
		/// </summary>
		private UpdateOperationKind _pendingUpdate;
		private UserProfile _profile;
		private ICSObject _resource;
		private readonly InheritedPermissions _inheritedPermissions = new InheritedPermissions();

		public AdministrationProfilePageViewModel()
		{
			this.Permissions = new BindingList<AdministrationPermissionViewModel>();

			// The items follow the order of EnumerateAllPermissions, with admin permissions first
			// and global user permissions after them.
			foreach (var enumeratePermission in EnumerateAllPermissions())
			{
				var permission = new AdministrationPermissionViewModel(enumeratePermission);
				permission.Updating += this.item_Updating;
				this.Permissions.Add(permission);
			}

			this.RegisterGetIsChangedDelegate(this.GetIsChanged);
			this.Updating += this.AdministrationProfilePageViewModel_Updating;
		}

		public bool SupportsPermissionInheritance
		{
			get
			{
				return true;
			}
		}

		private bool GetIsChanged()
		{
			// The page reports a change as soon as any single item's IsSet differs from what the
			// loaded profile holds for that permission.
			return this.Permissions
				.Any(userPermissionViewModel => !(AdministrationProfileHelpers.IsPermissionSet(_profile, userPermissionViewModel.Permission) == userPermissionViewModel.IsSet));
		}

		private void item_Updating(object sender, EventArgs e)
		{
			this.UpdateState();
		}

		public BindingList<AdministrationPermissionViewModel> Permissions { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			// A clone is stored, so only the Id of the resource passed in at load time is used
			// later when relations are built.
			_resource = (ICSObject)resource.Clone();
			_profile = Helpers.GetOrCreateUserProfile(resource, response, ParentViewModel);
			// Change notifications are suspended while every item is rewritten, so the list does
			// not raise one event per item.
			using (Garvanex.Infrastructure.Bindings.Helpers.SuspendListChangedEvents(this.Permissions))
			{
				this.ReadPermissions(_profile, this.Permissions);
			}

			// ResetChanges runs after the items are read, so the values just loaded become the
			// unchanged baseline.
			this.ResetChanges();
			this.UpdateState();
			if (_groupCollection != null)
			{
				this.AddGroups(_groupCollection);
			}
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			// Single throws unless the parent holds exactly one UserProfile object.
			var profile = (UserProfile)this.ParentViewModel.Objects.Single(x => x.ObjectType == CSObjectTypes.UserProfile);
			// The profile is added to the request only when the request does not already carry an
			// entry for it, so repeated saves do not duplicate it.
			if (request.UpdateRequestObjects.FirstOrDefault(x => x.CSObject == profile) == null)
			{
				request.UpdateRequestObjects.Add(profile.ToUpdateRequestObject());
			}

			this.WritePermissions(profile, this.Permissions);
		}

		/// <summary>
		/// Returns Enum so that AdminPermissions and GlobalUserPermissions can share one list.
		/// Boxed enum Equals also compares types, so values with the same number but from different
		/// enums never match each other.
		/// </summary>
		public static IEnumerable<Enum> EnumerateAllPermissions()
		{
			foreach (var adminPermission in Globals.CurrentSession.AllAdminPermissions)
			{
				// Negative values are skipped in both loops.
				if (adminPermission >= 0)
				{
					yield return adminPermission;
				}
			}

			foreach (var permission in Enum.GetValues(typeof(GlobalUserPermissions)).Cast<GlobalUserPermissions>())
			{
				if (permission >= 0)
				{
					// SessionVisibility is offered only when the AccessCenter feature check
					// passes.
					if (permission == GlobalUserPermissions.SessionVisibility)
					{
						var accessCenterRestriction = new FeatureRestriction(Feature.AccessCenter);
						if (!accessCenterRestriction.CheckAccess())
						{
							continue;
						}
					}
					yield return permission;
				}
			}
		}

		public override void FillObjectRequest(ObjectRequestEx request)
		{
			request.RequestObjectType(CSObjectTypes.UserProfile);
		}

		public override void Initialize()
		{
			base.Initialize();
			var mvp = this.ParentViewModel as IMembershipViewModelProvider;
			if (mvp?.MembershipViewModel != null)
			{
				// Inheritance is only tracked when the parent supplies a membership view model.
				// Without one, _groupCollection stays null and Load skips the groups.
				_groupCollection = new BindingListWrapper<IResource>(mvp.MembershipViewModel.SelectedResources);
				_groupCollection.TargetListChanged += this.SelectedGroupCollectionChanged;
			}
		}

		private void AdministrationProfilePageViewModel_Updating(object sender, EventArgs e)
		{
			// The flag is cleared before the items are updated. Each item then takes the current
			// inherited set, and ResetBindings raises one reset for the whole list.
			if (_pendingUpdate.HasFlag(UpdateOperationKind.InheritedPermissionsUpdate))
			{
				_pendingUpdate &= ~UpdateOperationKind.InheritedPermissionsUpdate;
				foreach (var model in this.Permissions)
				{
					model.Update(_inheritedPermissions);
				}
				this.Permissions.ResetBindings();
			}
		}

		/// <summary>
		/// Walks upward from a relation through the cached parents of its parent group, recording
		/// each group's permissions as inherited under rootId. The visited set, compared with
		/// RelationComparer, ends the walk on a relation seen before, which also stops cycles.
		/// </summary>
		private void AddGroup(Relation relation, int rootId, ISet<Relation> relations = null)
		{
			if (relations == null)
			{
				relations = new SortedSet<Relation>(RelationComparer.Default);
			}

			if (!relations.Add(relation))
			{
				return;
			}

			// A group that is not in the cache adds nothing and does not set the pending flag, but
			// UpdateState still runs.
			if (_userGroupInfos.TryGetValue(relation.ParentId, out var info))
			{
				foreach (var parentRelation in info.Parents)
				{
					this.AddGroup(parentRelation, rootId, relations);
				}

				foreach (var enumeratePermission in info.Permissions)
				{
					_inheritedPermissions.AddObject(enumeratePermission, relation, rootId);
				}
				this._pendingUpdate = this._pendingUpdate | UpdateOperationKind.InheritedPermissionsUpdate;
			}

			this.UpdateState();
		}

		/// <summary>
		/// Mirrors AddGroup: it walks the same ancestors with its own visited set and removes what
		/// AddGroup recorded for the same rootId.
		/// </summary>
		private void RemoveGroup(Relation relation, int rootId, ISet<Relation> relations = null)
		{
			if (relations == null)
			{
				relations = new SortedSet<Relation>(RelationComparer.Default);
			}

			if (!relations.Add(relation))
			{
				return;
			}

			if (_userGroupInfos.TryGetValue(relation.ParentId, out var info))
			{
				foreach (var parentRelation in info.Parents)
				{
					this.RemoveGroup(parentRelation, rootId, relations);
				}

				foreach (var enumeratePermission in info.Permissions)
				{
					_inheritedPermissions.RemoveObject(enumeratePermission, relation, rootId);
				}
				this._pendingUpdate = this._pendingUpdate | UpdateOperationKind.InheritedPermissionsUpdate;
			}

			this.UpdateState();
		}

		private void ClearInheritedPermissions()
		{
			_inheritedPermissions.Clear();
			this._pendingUpdate = this._pendingUpdate | UpdateOperationKind.InheritedPermissionsUpdate;

			this.UpdateState();
		}

		private void AddGroups(IEnumerable<IResource> groups)
		{
			using (new UpdateScope(this, UpdateScope.Mode.Grouped))
			{
				// The lookup data is fetched once and shared by every group in the batch.
				var lookupData = Globals.CurrentSession.DataReader.GetLookupData(DatabaseType.Access);

				foreach (var group in groups)
				{
					// Each selected group is treated as a direct parent of the loaded resource.
					Relation relation = new Relation() { ChildId = _resource.Id, ParentId = group.Id };
					this.LoadPermissions(group, relation, lookupData);
					this.AddGroup(relation, group.Id);
					this.UpdateState();
				}
			}
		}

		private void RemoveGroups(IEnumerable<IResource> groups)
		{
			using (new UpdateScope(this, UpdateScope.Mode.Grouped))
			{
				foreach (var group in groups)
				{
					Relation relation = new Relation() { ChildId = _resource.Id, ParentId = group.Id };
					this.RemoveGroup(relation, group.Id);
					this.UpdateState();
				}
			}
		}

		private void SelectedGroupCollectionChanged(object sender, BindingListChangedEventArgs<IResource> e)
		{
			// Changes that arrive before the page has loaded are ignored, because Load re-adds the
			// whole selection itself.
			if (!this.IsLoaded)
				return;

			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					this.AddGroups(new[] { e.Item });
					break;
				case ListChangedType.ItemDeleted:
					this.RemoveGroups(new[] { e.Item });
					break;
				case ListChangedType.Reset:
					this.ClearInheritedPermissions();
					// On a reset, the inherited set is rebuilt from scratch using the full current
					// selection.
					this.AddGroups((IReadOnlyList<IResource>)sender);
					break;

				default:
					// Any other change kind, such as ItemChanged, throws.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Fills the group cache for the relation's parent and then, recursively, for that group's
		/// own parents. Groups that are already cached, missing from the data cache, or neither
		/// user nor admin groups end the recursion.
		/// </summary>
		private void LoadPermissions(
			IResource root,
			Relation sourceRelation,
			LookupData lookupData)
		{
			if (_userGroupInfos.TryGetValue(sourceRelation.ParentId, out var info))
			{
				return;
			}

			var parentId = sourceRelation.ParentId;
			if (!Globals.CurrentSession.DataReader.Cache.TryGetItem(parentId, out Resource resource))
			{
				return;
			}

			if (resource.Type != ResourceType.UserGroup && resource.Type != ResourceType.AdminGroup)
			{
				return;
			}

			// These are the relations where this group is the child, meaning the links to its
			// parent groups. The value is null when no lookup is available.
			IEnumerable<Relation> relations = lookupData.GetRelationsByChildIdLookup()?[parentId];
			// A profile has an id of its own and names the group it belongs to by ResourceId.
			var profile = Globals.CurrentSession.DataReader.GetData<UserProfile>().Values.FirstOrDefault(x => x.ResourceId == parentId);
			if (!_userGroupInfos.TryGetValue(sourceRelation.ParentId, out info))
			{
				info = new UserGroupInfo(resource, relations, profile);
				_userGroupInfos.Add(sourceRelation.ParentId, info);
			}

			// While the root group is still selected, each group loaded for it is applied as
			// inherited right away.
			if (this._groupCollection.Contains(root))
			{
				this.AddGroup(sourceRelation, root.Id);
			}

			if (relations != null)
			{
				foreach (var relation in relations)
				{
					if (relation.ChildId == sourceRelation.ParentId)
					{
						this.LoadPermissions(root, relation, lookupData);
					}
				}
			}
		}

		private void ReadPermissions(UserProfile profile, IList<AdministrationPermissionViewModel> list)
		{
			foreach (var permission in EnumerateAllPermissions())
			{
				// Single relies on the constructor having built exactly one item per enumerated
				// permission.
				var item = list.Single(x => Equals(x.Permission, permission));
				item.IsSet = AdministrationProfileHelpers.IsPermissionSet(profile, permission);
			}

			// For the built-in admin user and the administrators group, every AdminPermissions
			// item is locked against editing, while global user permissions stay editable.
			if (_resource.Id == BuiltInResources.AdminUserId ||
				_resource.Id == BuiltInResources.AdminstratorsGroupId)
			{
				foreach (var item in Permissions)
				{
					if (item.Permission.GetType() == typeof(AdminPermissions))
					{
						item.IsEditable = false;
					}
				}
			}
		}

		private void WritePermissions(UserProfile userProfile, IList<AdministrationPermissionViewModel> list)
		{
			foreach (var permission in EnumerateAllPermissions())
			{
				// A permission with no item, or with an item that is unset, is removed from the
				// profile, and every other permission is set. The profile therefore ends up
				// exactly matching the items.
				var item = list.FirstOrDefault(x => Equals(x.Permission, permission));

				if (item == null)
				{
					AdministrationProfileHelpers.RemovePermission(userProfile, permission);
				}
				else if (!item.IsSet)
				{
					AdministrationProfileHelpers.RemovePermission(userProfile, permission);
				}
				else
				{
					AdministrationProfileHelpers.SetPermission(userProfile, permission);
				}
			}
		}
	}
}

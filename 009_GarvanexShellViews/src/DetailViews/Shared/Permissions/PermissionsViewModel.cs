using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
	/// <summary>
	/// Abstract page view model for handling user and role permissions
	/// </summary>
	public abstract class PermissionsViewModel : BasePermissionsViewModel, ICSObjectPageViewModel
	{
		#region ICSObjectPageViewModel

		/// <summary>
		/// Resets both maps and the selection before loading, so a second Load never mixes old
		/// rights into the new state; a null response leaves both maps empty.
		/// </summary>
		public virtual void Load(ICSObject resource, ObjectResult response)
		{
			Resource = (IResource)resource;

			CurrentPermissionMap.Clear();
			OriginalPermissionMap.Clear();
			SelectedResource = null;

			if (response != null)
			{
				foreach (Permission perm in response.GetCsObjects<Permission>())
				{
					// Copies the loop variable so the Select lambda captures this permission
					// object for every binding it yields.
					Permission outerPerm = perm;
					foreach (var permission in perm.GetUserPermissions().Select(x => new PermissionBinding(outerPerm.RecipientId, outerPerm.ResourceId, x)))
					{
						// The same bindings go into both maps, so right after loading nothing
						// counts as changed until the user edits.
						OriginalPermissionMap.AddPermission(permission);
						CurrentPermissionMap.AddPermission(permission);
					}
				}
			}

			Helpers.Reset(Resources, GetResources());
			ResetChanges();

			UpdateState();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			//create a new empty original map if the resource is new (because we should save all settings, including the default ones)
			PermissionMap originalMap = resource.IsNew() ? OriginalPermissionMap.CreateEmptyCopy() : OriginalPermissionMap;

			//This dictionary maps where resources can be combined to create changed objects
			//this dictionary works as a multi map: R -> (G, P)
			var objectMap = new Dictionary<PermissionKey, Permission>();

			// First pass: bindings present now but not originally become added flags, grouped per
			// recipient and resource pair so each pair yields one Permission object.
			foreach (var current in CurrentPermissionMap)
			{
				foreach (PermissionBinding permission in current.Value)
				{
					if (!originalMap.ContainsPermission(permission))
					{
						var key = new PermissionKey(permission.RecipientId, permission.ResourceId);
						Permission p;
						if (!objectMap.TryGetValue(key, out p))
						{
							p = new Permission
								{
									RecipientId = key.Item1,
									ResourceId = key.Item2
								};
							objectMap.Add(key, p);
						}

						p.SetAddedFlag(permission.Permission);
					}
				}
			}

			// Second pass: bindings present originally but gone now become removed flags on the
			// same grouped object, so one pair can carry both added and removed flags.
			foreach (var original in originalMap)
			{
				foreach (PermissionBinding permission in original.Value)
				{
					if (!CurrentPermissionMap.ContainsPermission(permission))
					{
						var key = new PermissionKey(permission.RecipientId, permission.ResourceId);
						Permission p;
						if (!objectMap.TryGetValue(key, out p))
						{
							p = new Permission
								{
									RecipientId = key.Item1,
									ResourceId = key.Item2
								};
							objectMap.Add(key, p);
						}

						p.SetRemovedFlag(permission.Permission);
					}
				}
			}

			// Only pairs with at least one change reach the request; if nothing changed, no update
			// objects are added.
			foreach (var permission in objectMap)
			{
				request.UpdateRequestObjects.Add(permission.Value.ToUpdateRequestObject());
			}
		}

		public override void FillObjectRequest(ObjectRequestEx request)
		{
			request.RequestObjectType(CSObjectTypes.Permission);
		}

		#endregion
	}

	/// <summary>
	/// Maps a key chosen by the key getter to the set of bindings under it, so the same binding
	/// type can be grouped by recipient or by resource.
	/// </summary>
	public class PermissionMap : Dictionary<int, ISet<PermissionBinding>>
	{
		private readonly Func<PermissionBinding, int> _keyGetter;
		private readonly SetComparer<PermissionBinding> _comparer = new SetComparer<PermissionBinding>();

		public PermissionMap(Func<PermissionBinding, int> keyGetter)
		{
			_keyGetter = keyGetter;
		}

		public bool AddPermission(PermissionBinding permission)
		{
			ISet<PermissionBinding> set;
			var key = _keyGetter(permission);

			if (!TryGetValue(key, out set))
			{
				// Sets use UserPermissionComparer, so a duplicate binding under that comparer is
				// not stored twice and AddPermission returns false.
				set = new HashSet<PermissionBinding>(UserPermissionComparer.Default);
				Add(key, set);
			}

			return set.Add(permission);
		}

		public bool ContainsPermission(PermissionBinding permission)
		{
			var key = _keyGetter(permission);
			ISet<PermissionBinding> perms;
			return TryGetValue(key, out perms) && perms.Contains(permission);
		}

		public bool RemovePermission(PermissionBinding permission)
		{
			var key = _keyGetter(permission);
			if (!TryGetValue(key, out var set))
				return false;

			var result = set.Remove(permission);

			// Empty sets are dropped so a map with no bindings equals a freshly created one in
			// SequenceEqual.
			if (set.Count == 0)
				Remove(key);

			return result;
		}

		public bool SequenceEqual(PermissionMap map2)
		{
			return CollectionsExtensions.DictionaryEqual(this, map2, _comparer);
		}

		public PermissionMap CreateEmptyCopy()
		{
			return new PermissionMap(_keyGetter);
		}
	}

	/// <summary>
	/// Helper class for renderers
	/// </summary>
	public class ResourceGroup
	{
		public ResourceGroup(IResource group, IEnumerable<Relation> relations, IEnumerable<PermissionBinding> permissions)
		{
			Group = group;
			Parents = new SortedSet<Relation>(RelationComparer.Default);

			if (relations != null)
			{
				foreach (Relation relation in relations)
				{
					// Keeps only relations whose child is this group, which makes them the group's
					// parents.
					if (relation.ChildId == group.Id)
						Parents.Add(relation);
				}
			}

			Permissions = new SortedSet<PermissionBinding>(permissions, UserPermissionComparer.Default);
		}

		public IResource Group { get; private set; }
		public ISet<Relation> Parents { get; }
		public ISet<PermissionBinding> Permissions { get; private set; }
	}
}

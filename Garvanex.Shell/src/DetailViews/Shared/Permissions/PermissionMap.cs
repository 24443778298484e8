/*
 * Keeps permission bindings grouped into sets by an id that the caller's key getter picks from
 * each binding. A page can add, test and remove single verbs, and can compare its edited map with
 * its loaded one. A set that loses its last binding is dropped with its key, so an emptied key
 * does not linger. ResourceGroup pairs a group with the relations whose child it is, and with its
 * bindings in comparer order.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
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
				// Each new set uses UserPermissionComparer, so adding a binding it already holds
				// returns false.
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

			if (set.Count == 0)
				Remove(key);

			return result;
		}

		public bool SequenceEqual(PermissionMap map2)
		{
			return CollectionsExtensions.DictionaryEqual(this, map2, _comparer);
		}

		/// <summary>
		/// The copy keeps the same key getter but holds no bindings.
		/// </summary>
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

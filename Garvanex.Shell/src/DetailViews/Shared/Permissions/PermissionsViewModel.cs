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
	public abstract class PermissionsViewModel : BasePermissionsViewModel, ICSObjectPageViewModel, IPermissionsViewModel
	{
		/// <summary>
		/// The key getter picks the other end of each permission (resource or recipient id).
		/// </summary>
		protected PermissionsViewModel(Func<PermissionBinding, int> keyGetter)
			: base(keyGetter)
		{
		}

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

			Garvanex.Infrastructure.Bindings.Helpers.Reset(Resources, GetResources());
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
}

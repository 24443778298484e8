/*
 * Extension and lookup helpers for server model objects. They copy and merge digital inputs and
 * outputs, pick an output mode that the output's capabilities allow, and look up object metadata
 * in the static maps of ServerDataExtensions. The relation and permission queries read
 * Globals.CurrentSession, so their results depend on what that session has loaded; when it has
 * loaded nothing, they return null or yield nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.InteractionService.ClientModelExtensions;
using CentralServer;

namespace Garvanex.Shell.Data
{
	public static class ServerModelHelpers
	{
		public static readonly EqualityComparer Comparer = new EqualityComparer();

		public static readonly IResource NoneResource = ResourceExtensions.NoneResource;

		/// <summary>
		/// Copies only Id, IsEnabled and Title into a new instance; every other property of the
		/// copy stays at its default.
		/// </summary>
		public static ChannelDigitalInput Copy(this ChannelDigitalInput input)
		{
			return new ChannelDigitalInput()
								   {
									   Id = input.Id,
									   IsEnabled = input.IsEnabled,
									   Title = input.Title
								   };
		}

		/// <summary>
		/// Bistable outputs allow Line and MainSource, and monostable outputs allow Pulse; with
		/// both flags the list is Line, MainSource, Pulse, and with neither it is empty.
		/// </summary>
		public static IList<DeviceDigitalOutput.Modes> GetApplicableModes(this DeviceDigitalOutput output)
		{
			List<DeviceDigitalOutput.Modes> list = new List<DeviceDigitalOutput.Modes>();
			if (output.Capabilities.HasFlag(DeviceDigitalOutput.Capability.Bistable))
			{
				list.Add(DeviceDigitalOutput.Modes.Line);
				list.Add(DeviceDigitalOutput.Modes.MainSource);
			}

			if (output.Capabilities.HasFlag(DeviceDigitalOutput.Capability.Monostable))
			{
				list.Add(DeviceDigitalOutput.Modes.Pulse);
			}

			return list;
		}

		public static void Initialize(this DeviceDigitalOutput output, bool newItem)
		{
			IList<DeviceDigitalOutput.Modes> applicableModes = output.GetApplicableModes();
			// Leaves the output untouched, pulse time included, when its mode is already allowed
			// or when no mode is allowed at all.
			if (applicableModes.Contains(output.Mode) || !applicableModes.Any())
			{
				return;
			}

			// Falls back to the first allowed mode, so a monostable-only output set to Line
			// becomes Pulse.
			DeviceDigitalOutput.Modes firstApplicableMode = applicableModes.FirstOrDefault();
			if (output.Mode != firstApplicableMode)
			{
				output.Mode = firstApplicableMode;
			}

			// Pulse time is corrected only for new items that come with a non-empty list of pulse
			// times.
			if (newItem && output.PulseTimeList != null && output.PulseTimeList.Any())
			{
				// With discrete pulse times, a value missing from the list becomes the smallest
				// entry: list {0.5, 1, 2} and value 3 gives 0.5.
				if (output.Capabilities.HasFlag(DeviceDigitalOutput.Capability.PulseTime) && !output.PulseTimeList.Contains(output.PulseTimeFloat))
				{
					output.PulseTimeFloat = output.PulseTimeList.Min();
				}

				// With the ranged flag, a value outside the list's minimum and maximum becomes the
				// minimum: list {0.5, 2} turns 5 into 0.5.
				if (output.Capabilities.HasFlag(DeviceDigitalOutput.Capability.PulseTimeInRange))
				{
					float minPulseTime = output.PulseTimeList.Min();
					float maxPulseTime = output.PulseTimeList.Max();
					if (output.PulseTimeFloat < minPulseTime || output.PulseTimeFloat > maxPulseTime)
					{
						output.PulseTimeFloat = minPulseTime;
					}
				}
			}
		}

		public static IEnumerable<CsObjectCreationParameters> GetCsObjectCreationParameters(CSObjectTypes csObjectTypes)
		{
			return csObjectTypes.CreateDefaultCsObjectCreationParameters();
		}

		/// <summary>
		/// Returns the first default creation parameters for the object's type whose CheckObject
		/// accepts the object, so the enumeration order decides between several matches.
		/// </summary>
		public static bool TryGetCsObjectCreationParameters(ICSObject @object, out CsObjectCreationParameters parameters)
		{
			foreach (CsObjectCreationParameters csObjectCreationParameter in GetCsObjectCreationParameters(@object.ObjectType))
			{
				if (csObjectCreationParameter.CheckObject(@object))
				{
					parameters = csObjectCreationParameter;
					return true;
				}
			}

			parameters = null;
			return false;
		}

		/// <summary>
		/// The Get variants index the maps directly, while the Try variants report a missing key
		/// through their return value.
		/// </summary>
		public static CsObjectInfo GetCsObjectInfo(Type objectType)
		{
			return ServerDataExtensions.CsObjectInfoMapByType[objectType];
		}

		public static bool TryGetCsObjectInfo(Type objectType, out CsObjectInfo info)
		{
			return ServerDataExtensions.CsObjectInfoMapByType.TryGetValue(objectType, out info);
		}

		public static bool TryGetCsObjectInfo(CSObjectTypes csObjectTypes, out CsObjectInfo info)
		{
			return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes.TryGetValue(csObjectTypes, out info);
		}

		public static CsObjectInfo GetCsObjectInfo(CSObjectTypes csObjectTypes)
		{
			return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes[csObjectTypes];
		}

		public static CsObjectInfo GetCsObjectInfo(ResourceType resourceType)
		{
			return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes[resourceType.ToCSObjectTypes()];
		}

		public static string GetCsObjectName(CSObjectTypes type)
		{
			return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes[type].Name;
		}

		public static bool GetIsGroup(ResourceType resourceType)
		{
			return ServerDataExtensions.CsObjectInfoMapByCsObjectTypes[resourceType.ToCSObjectTypes()].IsGroup;
		}

		/// <summary>
		/// Builds a predicate that accepts resources whose type is a child of the given type in the
		/// session's relation types. When the type's MemberPredicate is set, the resource must also
		/// pass it. Returns null when there is no relation data or no child type.
		/// </summary>
		public static Func<IResource, bool> GetMemberFunction(CSObjectTypes resourceType)
		{
			if (Globals.CurrentSession.RelationTypes == null)
			{
				return null;
			}

			// Parent and the argument are different enum types, so they are compared by numeric
			// value.
			List<ResourceType> childResourceTypes = Globals.CurrentSession.RelationTypes.Where((x) => (int)x.Parent == (int)resourceType).Select(t => t.Child).ToList();
			if (!childResourceTypes.Any())
			{
				return null;
			}

			Func<IResource, bool> predicate = ServerDataExtensions.CsObjectInfoMapByCsObjectTypes[resourceType].MemberPredicate;
			if (predicate != null)
			{
				return x => predicate(x) && childResourceTypes.Any(t => t == x.Type);
			}

			return x => childResourceTypes.Any(t => t == x.Type);
		}

		/// <summary>
		/// Works like GetMemberFunction in the other direction: the predicate accepts resources
		/// whose type is a parent of the given type, with no extra member predicate.
		/// </summary>
		public static Func<IResource, bool> GetMembershipFunction(CSObjectTypes csObjectType)
		{
			if (Globals.CurrentSession.RelationTypes == null)
			{
				return null;
			}

			List<ResourceType> parentResourceTypes = Globals.CurrentSession.RelationTypes.Where((x) => (int)x.Child == (int)csObjectType).Select(t => t.Parent).ToList();
			if (!parentResourceTypes.Any())
			{
				return null;
			}

			return x => parentResourceTypes.Any(t => t == x.Type);
		}

		/// <summary>
		/// The verbs from a resource type to any other.
		/// </summary>
		public static IEnumerable<PermissionDefinition> GetVerbs(this ResourceType from) => GetVerbs(from, ResourceType.Unknown);

		/// <summary>
		/// Runs lazily, so the session is read only when iteration starts, and ResourceType.Unknown
		/// for from or to matches any type. One definition is yielded per permission for each
		/// matching pair of from type and to type, so the same permission can appear more than
		/// once.
		/// </summary>
		public static IEnumerable<PermissionDefinition> GetVerbs(ResourceType from, ResourceType to)
		{
			Session session = Globals.CurrentSession;
			if (session?.ResourcesPermissions == null)
			{
				yield break;
			}

			foreach (ResourcesPermission resourcesPermission in session.ResourcesPermissions)
			{
				foreach (ResourceType fromType in resourcesPermission.ResourceTypes)
				{
					if (from != ResourceType.Unknown && fromType != from)
					{
						continue;
					}

					foreach (ResourcesPermission.Item item in resourcesPermission.Items)
					{
						foreach (ResourceType toType in item.ResourceTypes)
						{
							if (to != ResourceType.Unknown && toType != to)
							{
								continue;
							}

							foreach (KeyValuePair<UserPermissions, List<UserPermissions>> pair in item.PermissionDict)
							{
								yield return new PermissionDefinition(pair.Key, fromType, toType, pair.Value);
							}
						}
					}
				}
			}
		}

		public static bool IsNullOrNone(this ICSObject resource)
		{
			// Null and an Id of 0 both count as no object.
			return resource == null || resource.Id == 0;
		}

		public static void Merge(this ChannelDigitalInput target, ChannelDigitalInput saved)
		{
			target.Title = saved.Title;
			target.IsEnabled = saved.IsEnabled;
		}

		/// <summary>
		/// Title is always taken; the other settings are copied only when the target's capabilities
		/// allow the saved mode, and otherwise the target keeps its own.
		/// </summary>
		public static void Merge(this DeviceDigitalOutput target, DeviceDigitalOutput saved)
		{
			target.Title = saved.Title;
			if (!target.GetApplicableModes().Contains(saved.Mode))
			{
				return;
			}

			target.Mode = saved.Mode;
			target.IsEnabled = saved.IsEnabled;
			target.InternalId = saved.InternalId;
			target.PulseTime = saved.PulseTime;
			target.PulseTimeFloat = saved.PulseTimeFloat;
			target.IdleState = saved.IdleState;
		}
	}
}

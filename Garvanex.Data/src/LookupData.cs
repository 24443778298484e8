/*
 * Holds eight precomputed lookups as tasks: default resource sort order, relations by parent and
 * by child, permissions by recipient and by resource, user-folder relations by user and by folder,
 * and resource-folder relations by resource. A null task is replaced by a completed empty one, so
 * no Get method reads through a null task. LookupDataSource is a settable copy of the same tasks;
 * a caller can replace some of them and build a new LookupData that shares the rest.
 * LookupDataHelpers walks the by-parent relation lookup to collect child resources, either at
 * every depth or one level down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data
{
    public class LookupData
    {
        /// <summary>
        /// Each null argument becomes a completed, empty task of its kind.
        /// </summary>
        public LookupData(
            Task<IReadOnlyDictionary<int, int>> defaultResourceSortOrderTask,
            Task<ILookup<int, Relation>> relationsByParentIdLookupTask,
            Task<ILookup<int, Relation>> relationsByChildIdLookupTask,
            Task<ILookup<int, Permission>> permissionsByRecipientIdLookupTask,
            Task<ILookup<int, Permission>> permissionsByResourceIdLookupTask,
            Task<ILookup<int, UserFolderRelation>> userFolderRelationsByUserIdLookupTask,
            Task<ILookup<int, UserFolderRelation>> userFolderRelationsByFolderIdLookupTask,
            Task<ILookup<int, ResourceFolderRelation>> resourceFolderRelationsByResourceIdLookupTask)
        {
            DefaultResourceSortOrderTask =
                defaultResourceSortOrderTask ?? EmptyDefaultResourceSortOrderTask;
            RelationsByParentIdLookupTask =
                relationsByParentIdLookupTask ?? EmptyLookup<Relation>.CompletedTask;
            RelationsByChildIdLookupTask =
                relationsByChildIdLookupTask ?? EmptyLookup<Relation>.CompletedTask;
            PermissionsByRecipientIdLookupTask =
                permissionsByRecipientIdLookupTask ?? EmptyLookup<Permission>.CompletedTask;
            PermissionsByResourceIdLookupTask =
                permissionsByResourceIdLookupTask ?? EmptyLookup<Permission>.CompletedTask;
            UserFolderRelationsByUserIdLookupTask =
                userFolderRelationsByUserIdLookupTask ?? EmptyLookup<UserFolderRelation>.CompletedTask;
            UserFolderRelationsByFolderIdLookupTask =
                userFolderRelationsByFolderIdLookupTask ?? EmptyLookup<UserFolderRelation>.CompletedTask;
            ResourceFolderRelationsByResourceIdLookupTask =
                resourceFolderRelationsByResourceIdLookupTask ?? EmptyLookup<ResourceFolderRelation>.CompletedTask;
        }

        /// <summary>
        /// With a null source every ?. gives null, so the result has only empty lookups.
        /// </summary>
        public LookupData(LookupDataSource source) 
            : this(
                source?.DefaultResourceSortOrderTask,
                source?.RelationsByParentIdLookupTask,
                source?.RelationsByChildIdLookupTask,
                source?.PermissionsByRecipientIdLookupTask,
                source?.PermissionsByResourceIdLookupTask,
                source?.UserFolderRelationsByUserIdLookupTask,
                source?.UserFolderRelationsByFolderIdLookupTask,
                source?.ResourceFolderRelationsByResourceIdLookupTask)
        {
        }

        public Task<ILookup<int, ResourceFolderRelation>> ResourceFolderRelationsByResourceIdLookupTask { get; }
        
        public Task<IReadOnlyDictionary<int, int>> DefaultResourceSortOrderTask { get; }

        public Task<ILookup<int, Permission>> PermissionsByRecipientIdLookupTask { get; }
        
        public Task<ILookup<int, Permission>> PermissionsByResourceIdLookupTask { get; }
        
        public Task<ILookup<int, Relation>> RelationsByParentIdLookupTask { get; }
        
        public Task<ILookup<int, Relation>> RelationsByChildIdLookupTask { get; }
        
        public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByUserIdLookupTask { get; }
        
        public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByFolderIdLookupTask { get; }

        /// <summary>
        /// Result blocks the calling thread until the task finishes and rethrows a failure wrapped
        /// in AggregateException. Repeated calls return the same object.
        /// </summary>
        public IReadOnlyDictionary<int, int> GetDefaultResourceSortOrder() => DefaultResourceSortOrderTask.Result;
        public ILookup<int, Permission> GetPermissionsByRecipientIdLookup() => PermissionsByRecipientIdLookupTask.Result;
        public ILookup<int, Permission> GetPermissionsByResourceIdLookup() => PermissionsByResourceIdLookupTask.Result;
        public ILookup<int, Relation> GetRelationsByChildIdLookup() => RelationsByChildIdLookupTask.Result;

        public ILookup<int, Relation> GetRelationsByParentIdLookup() => RelationsByParentIdLookupTask.Result;

        public ILookup<int, UserFolderRelation> GetUserFolderRelationsByFolderIdLookup() => UserFolderRelationsByFolderIdLookupTask.Result;
        
        public ILookup<int, UserFolderRelation> GetUserFolderRelationsByUserIdLookup() => UserFolderRelationsByUserIdLookupTask.Result;
        
        public ILookup<int, ResourceFolderRelation> GetResourceFolderRelationsByResourceIdLookup() => ResourceFolderRelationsByResourceIdLookupTask.Result;


        private static readonly IReadOnlyDictionary<int, int> EmptyDefaultResourceSortOrder =
            new Dictionary<int, int>();

        /// <summary>
        /// Shared, so every LookupData without sort order data reuses one completed task.
        /// </summary>
        private static readonly Task<IReadOnlyDictionary<int, int>> EmptyDefaultResourceSortOrderTask =
            Task.FromResult(EmptyDefaultResourceSortOrder);

        /// <summary>
        /// One empty lookup and completed task per element type. Indexing that lookup with any key
        /// gives an empty sequence.
        /// </summary>
        private static class EmptyLookup<T>
        {
            public static readonly ILookup<int, T> Instance = Enumerable.Empty<T>().ToLookup(x => 0);
            public static readonly Task<ILookup<int, T>> CompletedTask = Task.FromResult(Instance);
        }   
    }

    public static class LookupDataHelpers
    {
        /// <summary>
        /// Breadth-first walk from the roots over by-parent relations, returning descendants at any
        /// depth whose type is allowed. For example, with roots [1] and relations 1→2, 2→3 and 3→1,
        /// where 2 has a type that is not allowed and 3 has one that is, the result is [3], and 1
        /// is not visited again.
        /// </summary>
        public static List<Resource> GetAllChildren(
            IList<IResource> roots, 
            IReadOnlyDictionary<int, Resource> resourcesById,
            ILookup<int, Relation> relationsByParentId, 
            ISet<ResourceType> allowedTypes)
        {
            var result = new List<Resource>();
            var deviceIds = new HashSet<int>();
            var deviceQueue = new Queue<int>();
            // Marking the roots as visited keeps them out of the result and ends cycles that lead
            // back to them; a root listed twice is queued once.
            foreach (var device in roots)
            {
                if (deviceIds.Add(device.Id))
                {
                    deviceQueue.Enqueue(device.Id);
                }
            }

            while (deviceQueue.Count > 0)
            {
                var id = deviceQueue.Dequeue();
                // The ILookup indexer gives an empty sequence for an id with no children, so
                // leaves need no check.
                var childDevices = relationsByParentId[id];
                foreach (var childDevice in childDevices)
                {
                    var childId = childDevice.ChildId;

                    if (deviceIds.Add(childId))
                    {
                        if (resourcesById.TryGetValue(childId, out var device)
                            && allowedTypes.Contains(device.Type))
                        {
                            result.Add(device);
                        }
                        // Queued even when missing from resourcesById or not allowed, so allowed
                        // resources below it are still found.
                        deviceQueue.Enqueue(childId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks only one level below each root. Roots are not excluded, so a root that is another
        /// root's allowed child is returned. Results follow root order, then relation order.
        /// </summary>
        public static List<Resource> GetDirectChildren(
            IList<IResource> roots, 
            IReadOnlyDictionary<int, Resource> resourcesById,
            ILookup<int, Relation> relationsByParentId, 
            ISet<ResourceType> allowedTypes)
        {
            var result = new List<Resource>();
            var deviceIds = new HashSet<int>();
            foreach (var device in roots)
            {
                var childDevices = relationsByParentId[device.Id];
                foreach (var childDevice in childDevices)
                {
                    var childId = childDevice.ChildId;

                    // deviceIds records only children already added, so a child under several
                    // roots appears once.
                    if (!deviceIds.Contains(childId)
                        && resourcesById.TryGetValue(childId, out Resource resource)
                        && allowedTypes.Contains(resource.Type))
                    {
                        result.Add(resource);
                        deviceIds.Add(childId);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Settable holder for the same eight tasks. The constructor copies the task references from an
    /// existing LookupData, and a null argument throws.
    /// </summary>
    public class LookupDataSource
    {
        public LookupDataSource(LookupData lookupData)
        {
            DefaultResourceSortOrderTask = lookupData.DefaultResourceSortOrderTask;
            PermissionsByRecipientIdLookupTask = lookupData.PermissionsByRecipientIdLookupTask;
            PermissionsByResourceIdLookupTask = lookupData.PermissionsByResourceIdLookupTask;
            RelationsByParentIdLookupTask = lookupData.RelationsByParentIdLookupTask;
            RelationsByChildIdLookupTask = lookupData.RelationsByChildIdLookupTask;
            UserFolderRelationsByUserIdLookupTask = lookupData.UserFolderRelationsByUserIdLookupTask;
            UserFolderRelationsByFolderIdLookupTask = lookupData.UserFolderRelationsByFolderIdLookupTask;
            ResourceFolderRelationsByResourceIdLookupTask = lookupData.ResourceFolderRelationsByResourceIdLookupTask;
        }
        /// <summary>
        /// Setting a property to null is allowed; the LookupData constructor then substitutes an
        /// empty task.
        /// </summary>
        public Task<IReadOnlyDictionary<int, int>> DefaultResourceSortOrderTask { get; set; }
        public Task<ILookup<int, Permission>> PermissionsByRecipientIdLookupTask { get; set; }
        public Task<ILookup<int, Permission>> PermissionsByResourceIdLookupTask { get; set; }
        public Task<ILookup<int, Relation>> RelationsByParentIdLookupTask { get; set; }
        public Task<ILookup<int, Relation>> RelationsByChildIdLookupTask { get; set; }
        public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByUserIdLookupTask { get; set; }
        public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByFolderIdLookupTask { get; set; }
        public Task<ILookup<int, ResourceFolderRelation>> ResourceFolderRelationsByResourceIdLookupTask { get; set; }
    }
}

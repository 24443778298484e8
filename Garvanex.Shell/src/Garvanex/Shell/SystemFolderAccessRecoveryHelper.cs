/*
 * Finds users, user groups and computer user groups that have no relation to the built-in system
 * folder, and builds an update request that grants them one. ReadMissingSystemFolderAccessObjects
 * reads those object types from the current session and passes both the resources and their folder
 * relations to GetMissingSystemFolderAccessObjects. That method filters and sorts them. The
 * resulting list can be handed to CreateGrantSystemFolderAccessRequest together with an id source.
 * IsFoldersCannotBeDisabledError recognises one specific server error code in an update result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell
{
    internal static class SystemFolderAccessRecoveryHelper
    {
        /// <summary>
        /// Server error code matched by IsFoldersCannotBeDisabledError.
        /// </summary>
        public const int FoldersCannotBeDisabledError = -2127167271;

        public static UpdateRequest CreateGrantSystemFolderAccessRequest(IEnumerable<IResource> resources, Func<int> getNextId)
        {
            var updateRequest = new UpdateRequest();
            // Guards against duplicate resource ids: with ids 5, 7, 5 only two relations are added
            // and getNextId is called twice.
            var seenUserOrGroupIds = new HashSet<int>();

            foreach (var resource in resources) {
                if (!seenUserOrGroupIds.Add(resource.Id))
                    continue;

                // Each relation takes a fresh id from the caller's source and the resource's own
                // database type; empty input yields a request with no objects.
                var folderRelation = new UserFolderRelation
                {
                    Id = getNextId(),
                    DatabaseType = resource.DatabaseType,
                    FolderId = BuiltInResources.SystemFolderId,
                    UserOrGroupId = resource.Id
                };

                updateRequest.UpdateRequestObjects.Add(folderRelation.ToUpdateRequestObject());
            }

            return updateRequest;
        }

        public static List<IResource> GetMissingSystemFolderAccessObjects(IEnumerable<IResource> resources, IEnumerable<UserFolderRelation> userFolderRelations)
        {
            // Only relations to the system folder count; relations to other folders leave a user
            // or group listed as missing.
            var systemFolderUserOrGroupIds = new HashSet<int>(userFolderRelations
                .Where(x => x.FolderId == BuiltInResources.SystemFolderId)
                .Select(x => x.UserOrGroupId));

            // Ties on type and title fall back to id, so the order is stable between calls.
            return resources
                .Where(IsUserOrGroup)
                .Where(x => !systemFolderUserOrGroupIds.Contains(x.Id))
                .OrderBy(x => x.ObjectType)
                .ThenBy(x => x.Title)
                .ThenBy(x => x.Id)
                .ToList();
        }

        public static List<IResource> ReadMissingSystemFolderAccessObjects()
        {
            var dataReader = Globals.CurrentSession.DataReader;
            // Users, user groups and computer user groups are read in one call, and their folder
            // relations come from the same result.
            var result = dataReader.GetData(new[] { CSObjectTypes.User, CSObjectTypes.Usergroup, CSObjectTypes.Computerusergroup }, DatabaseType.GARVANEX);
            var resources = result
                .GetReadOnlyEntityMap<Resource>()
                .Values;
            var userFolderRelations = result
                .GetReadOnlyEntityMap<UserFolderRelation>()
                .Values;

            return GetMissingSystemFolderAccessObjects(resources, userFolderRelations);
        }

        public static bool IsFoldersCannotBeDisabledError(UpdateResult response)
            => (object)response != null && response.ErrorCode == FoldersCannotBeDisabledError;

        private static bool IsUserOrGroup(IResource resource)
        {
            // A resource qualifies if either its Type or its ObjectType matches, so one with an
            // unrelated Type but a matching ObjectType is still included.
            switch (resource.Type) {
                case ResourceType.User:
                case ResourceType.UserGroup:
                case ResourceType.ComputerUserGroup:
                    return true;
            }

            switch (resource.ObjectType) {
                case CSObjectTypes.User:
                case CSObjectTypes.Usergroup:
                case CSObjectTypes.Computerusergroup:
                    return true;
            }

            return false;
        }
    }
}

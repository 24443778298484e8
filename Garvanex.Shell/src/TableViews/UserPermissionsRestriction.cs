/*
 * Grants access only when the current global admin permissions contain every required permission;
 * an empty requirement list passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings.Commands;
using CentralServer;

namespace Garvanex.Shell.Views.TableViews
{
    public class UserPermissionsRestriction : IRestriction
    {
        private readonly IReadOnlyCollection<AdminPermissions> _userPermissions;

        public UserPermissionsRestriction(IEnumerable<AdminPermissions> requiredPermissions)
        {
            // Copies the input, so later changes to the caller's sequence do not affect the check.
            _userPermissions = new List<AdminPermissions>(requiredPermissions).AsReadOnly();
        }

        /// <summary>
        /// The cast selects the IEnumerable overload, so this constructor does not call itself.
        /// </summary>
        public UserPermissionsRestriction(params AdminPermissions[] requiredPermission) : this((IEnumerable<AdminPermissions>) requiredPermission)
        {
        }

        public bool CheckAccess()
        {
            if (_userPermissions != null)
            {
                return _userPermissions.All(Globals.AdminPermissions.Contains);
            }

            return true;
        }
    }
}

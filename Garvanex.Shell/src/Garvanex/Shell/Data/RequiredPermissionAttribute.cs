using System;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Data
{
    /// <summary>
    ///     Marks a view or page that is shown only to users holding all the given administration permissions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class RequiredPermissionAttribute : Attribute
    {
        public RequiredPermissionAttribute(params AdminPermissions[] permissions)
        {
            Restriction = new UserPermissionsRestriction(permissions);
        }

        public IRestriction Restriction { get; }
    }
}

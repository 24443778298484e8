/*
 * Grants access only when every required object type appears in Globals.AllowedObjectTypes. The
 * required types are copied into a read-only list at construction, so later changes to the
 * caller's sequence don't change the result.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    public class ObjectTypesRestriction : IRestriction
    {
        private readonly IReadOnlyCollection<CSObjectTypes> _objectTypes;

        public ObjectTypesRestriction(IEnumerable<CSObjectTypes> requiredObjectTypes)
        {
            _objectTypes = new List<CSObjectTypes>(requiredObjectTypes).AsReadOnly();
        }

        public ObjectTypesRestriction(params CSObjectTypes[] requiredObjectType) : this((IEnumerable<CSObjectTypes>)requiredObjectType)
        { }

        public bool CheckAccess()
        {
            // All over an empty list returns true, so a restriction built with no types always
            // grants access.
            if (_objectTypes != null) return _objectTypes.All(Globals.AllowedObjectTypes.Contains);
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Picks one resource of the session cache that passes the filter; the default resource
        /// (the "none" entry) heads the list. Used by the map item editors.
        /// </summary>
        public static bool SelectAddableResource(ref IResource resource, string caption, string tableCaption,
            Func<IResource, bool> filter, IResource defaultResource = null)
        {
            return SelectAddableResource(ref resource, caption, tableCaption,
                () => Globals.CurrentSession.DataReader.GetCache<Resource>().Values.Cast<IResource>().Where(filter).ToList(),
                defaultResource);
        }

        /// <summary>
        /// Picks one of the given objects; the default resource (the "none" entry) heads the list.
        /// True when one was taken, which is then in <paramref name="resource"/>.
        /// </summary>
        public static bool SelectAddableResource(ref IResource resource, string caption, string tableCaption,
            Func<IEnumerable<IResource>> getResources, IResource defaultResource)
        {
            // The shared picker writes the viewer's current item back even on cancel; the map
            // editors keep their value unless a resource was taken.
            var picked = resource;
            if (!SelectAddableResource(ref picked, caption, tableCaption, getResources, defaultResource, null, false, null) || picked == null)
            {
                return false;
            }

            resource = picked;
            return true;
        }
    }
}

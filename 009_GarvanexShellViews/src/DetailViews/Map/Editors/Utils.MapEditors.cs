using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Local;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Picks one resource of the session cache that passes the filter; the default resource
        /// (the "none" entry) heads the list. Used by the map item editors.
        /// </summary>
        public static bool SelectAddableResource(ref IResource resource, string caption, string tableCaption,
            Func<IResource, bool> filter, IResource defaultResource)
        {
            return SelectAddableResource(ref resource, caption, tableCaption,
                () => Globals.CurrentSession.DataReader.GetCache<Resource>().Values.Cast<IResource>().Where(filter).ToList(),
                defaultResource);
        }

        /// <summary>
        /// Picks one of the given objects; the default resource (the "none" entry) heads the list.
        /// </summary>
        public static bool SelectAddableResource(ref IResource resource, string caption, string tableCaption,
            Func<IEnumerable<IResource>> getResources, IResource defaultResource)
        {
            return SelectAddableResource(ref resource, caption, tableCaption, (Func<CsObjectDataSet, IEnumerable<IResource>>)(_ => getResources()),
                defaultResource, null, false, new ResourceContext());
        }
    }
}

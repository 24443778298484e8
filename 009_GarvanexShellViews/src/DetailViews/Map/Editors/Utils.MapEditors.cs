using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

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
        /// True when one was taken, which is then in <paramref name="resource"/>.
        /// </summary>
        public static bool SelectAddableResource(ref IResource resource, string caption, string tableCaption,
            Func<IEnumerable<IResource>> getResources, IResource defaultResource)
        {
            var items = defaultResource != null ? new[] { defaultResource }.Concat(getResources()) : getResources();
            var model = new SingleItemSelectorViewModel<IResource>(items.ToList())
            {
                Caption = caption
            };
            var currentId = resource?.Id;
            model.Current = model.Items.FirstOrDefault(x => x.Id == currentId);

            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = tableCaption } })
            {
                if (!(bool)DialogUtils.ShowDialogView(view) || model.Current == null)
                {
                    return false;
                }
            }

            resource = model.Current;
            return true;
        }
    }
}

/*
 * Property-grid entry for a resource id. Its text comes from the resource display-name formatter,
 * and its 16-pixel image is the image type of the resource looked up in the session's data cache.
 */
using CentralServer;
using static Garvanex.Controls.UiGlobals.PropertyGrid;
using Garvanex.Data;
using Garvanex.Shell.Helpers;
using System;

namespace Garvanex.Shell.Views.Common
{
    public class ResourceIdImageTextProperty : ObjectImageTextProperty
    {
        public ResourceIdImageTextProperty()
            : base(null)
        {
            TextFormatter = Globals.Formatters.ResourceDisplayNameFormatter;
            GetImage = x =>
            {
                if (x == null)
                {
                    return ImageHelper.GetImage16(ImageType.Void);
                }

                // Null, any non-int value and id 0 all give the Void image. Any other id is looked
                // up in the cache.
                var id = (x as int?) ?? 0;
                if (id == 0)
                    return ImageHelper.GetImage16(ImageType.Void);

                var res = (IResource)Globals.CurrentSession.DataReader.GetCachedItem<Resource>(id);
                return ImageHelper.GetImage16(res.GetImageType());
            };
        }
    }
}

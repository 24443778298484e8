using System;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Helpers
{
    /// <summary>
    /// Texts that name server objects in lists, captions and messages.
    /// </summary>
    public static class CsObjectHelpers
    {
        /// <summary>
        /// The object's title, or its kind and id when it has none.
        /// </summary>
        public static string GetDisplayTitle(this ICSObject csObject)
        {
            if (csObject == null)
            {
                return string.Empty;
            }

            string title = null;
            switch (csObject)
            {
                case IResource resource:
                    title = resource.Title;
                    break;
                case DeviceModelWrapper model:
                    title = model.Title;
                    break;
            }

            return string.IsNullOrWhiteSpace(title) ? ComposeTitleWithId(csObject.Id, csObject.ObjectType.ToString()) : title;
        }

        public static string GetDisplayTitleWithId(this ICSObject csObject)
        {
            return csObject == null ? string.Empty : ComposeTitleWithId(csObject.Id, csObject.GetDisplayTitle());
        }

        /// <summary>
        /// The object with the id, of the kind <paramref name="info"/> names, as its title from the
        /// cache (its id when the cache does not hold it), optionally with its id and behind the
        /// image tag of its kind.
        /// </summary>
        public static string GetDisplayString(int id, CsObjectInfo info, EntitySet cache, bool withImage, bool withId)
        {
            object item = null;
            cache?.TryGetItem(info.Type, id, out item);
            var title = item is ICSObject found ? found.GetDisplayTitle() : ComposeTitleWithId(id, info.Name);
            if (withId && item != null)
            {
                title = ComposeTitleWithId(id, title);
            }

            var imageType = item is ICSObject csObject ? csObject.GetImageType() : info.ImageType;
            return withImage ? CombineImageTitle(imageType.FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter), title) : title;
        }

        /// <summary>
        /// The object as the grids show it: the image of its kind and its title as the cache has it now.
        /// </summary>
        public static string GetDisplayString(this ICSObject csObject, EntitySet cache)
        {
            return ServerModelHelpers.TryGetCsObjectInfo(csObject.GetType(), out var info)
                ? GetDisplayString(csObject.Id, info, cache, true, false)
                : CombineImageTitle(csObject.GetImageType().FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter), csObject.GetDisplayTitle());
        }

        /// <summary>
        /// The object's title, with its id when asked; with its kind's image, as grid mark-up with
        /// the title escaped, when asked.
        /// </summary>
        public static string GetDisplayString(this ICSObject csObject, bool withImage, bool withId)
        {
            var title = withId ? csObject.GetDisplayTitleWithId() : csObject.GetDisplayTitle();
            return withImage ? CombineImageTitle(DxHtmlTools.CreateImageTag(csObject.GetImageType()), DxHtmlTools.EscapeHtmlTags(title)) : title;
        }

        public static string ComposeTitleWithId<TId>(TId id, string title)
        {
            return string.Format("{0} ({1})", title, id);
        }

        /// <summary>
        /// An image tag (HTML mark-up of the grids) followed by the text.
        /// </summary>
        public static string CombineImageTitle(this string imageTag, string title)
        {
            return string.IsNullOrEmpty(imageTag) ? title : imageTag + " " + title;
        }

        /// <summary>
        /// The title a new channel of a device gets: the device title (the model title when the
        /// device has none), with the channel number when the device has more than one channel.
        /// </summary>
        public static string ComposeDeviceChannelTitle(string deviceModelTitle, string deviceTitle, int channelNumber, bool withNumber)
        {
            var title = string.IsNullOrWhiteSpace(deviceTitle) ? deviceModelTitle : deviceTitle;
            return withNumber ? string.Format("{0} {1}", title, channelNumber) : title;
        }

        public static string GenerateVcaEventTitle(string deviceTitle, string vcaTitle)
        {
            return string.Format("{0} - {1}", deviceTitle, vcaTitle);
        }

        /// <summary>
        /// The image of the resource with the id, looked up in the cache; the default image when it
        /// is not there.
        /// </summary>
        public static ImageType GetResourceImageType(this int resourceId, EntitySet cache)
        {
            if (cache == null || !cache.Contains(typeof(Resource)) || !cache.GetEntityMap<Resource>().TryGetValue(resourceId, out var resource))
            {
                return ImageType.Default;
            }

            return ImageHelper.GetImageType(resource.Type);
        }
    }
}

/*
 * Resolves 16- and 32-pixel images from the global image stores by ImageType. ResourceType and
 * CSObjectTypes values are first mapped to an ImageType through their object info, and resources
 * through GetImageType. Any enum value maps through its ImageTypeAttribute.
 */
using System;
using System.Drawing;
using System.Linq;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure.Extensions;

namespace Garvanex.Shell.Helpers
{
    public static class ImageHelper
    {
        public static Image? GetImage16(ImageType imageType) => UiGlobals.ImageStore16.GetImage(imageType);

        public static Image? GetImage16(ResourceType resourceType) => GetImage16(GetImageType(resourceType));
        
        public static ImageType GetImageType(ResourceType resourceType) =>
            resourceType.ToCSObjectTypes()
                        .GetCsObjectInfo().ImageType;

        /// <summary>
        /// A null resource falls back to defaultImageType, which is the ImageType zero value unless
        /// the caller passes one.
        /// </summary>
        public static Image? GetImage16(this IResource? resource, ImageType defaultImageType = default) =>
            resource is null ? GetImage16(defaultImageType) : GetImage16(resource.GetImageType());

        public static Image? GetImage32(ImageType imageType) => UiGlobals.ImageStore32.GetImage(imageType);

        public static Image? GetImage16(CSObjectTypes resourceType) => GetImage16(resourceType.GetCsObjectInfo().ImageType);

        public static Image? GetImage32(CSObjectTypes resourceType) => GetImage32(resourceType.GetCsObjectInfo().ImageType);

        /// <summary>
        /// Uses the first ImageTypeAttribute on the value. With no attribute, default(ImageType) is
        /// returned.
        /// </summary>
        public static ImageType GetImageType(this Enum value) => value.GetEnumAttributes<ImageTypeAttribute>()
                                                                      .FirstOrDefault()
                                                                      ?.ImageType ?? default;
    }
}

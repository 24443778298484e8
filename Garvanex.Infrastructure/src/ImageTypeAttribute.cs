using System;

namespace Garvanex
{
    /// <summary>
    /// Ties an enum value (or a class) to an icon of the shared library.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ImageTypeAttribute : Attribute
    {
        public ImageTypeAttribute(ImageType imageType)
        {
            ImageType = imageType;
        }

        public ImageType ImageType { get; }
    }
}

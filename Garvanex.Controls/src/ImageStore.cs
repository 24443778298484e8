using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace Garvanex.Controls
{
    /// <summary>
    /// One size of the icon library: an image per <see cref="ImageType"/>, held in an image collection
    /// whose index equals the enum value. The art is not part of the sources, so every icon is a blank
    /// (transparent) placeholder of the store's size.
    /// </summary>
    public class ImageStore
    {
        private readonly Dictionary<ImageType, Image> _images = new Dictionary<ImageType, Image>();

        public ImageStore(int size)
        {
            ImageSize = new Size(size, size);
            ImageCollection = new ImageCollection { ImageSize = ImageSize };

            foreach (ImageType imageType in Enum.GetValues(typeof(ImageType)))
            {
                var image = new Bitmap(size, size);
                _images[imageType] = image;
                ImageCollection.AddImage(image);
            }
        }

        public Size ImageSize { get; }

        /// <summary>
        /// The icons as an image collection, for HTML drawing (&lt;image=N&gt;) and image lists.
        /// </summary>
        public ImageCollection ImageCollection { get; }

        public Image this[ImageType imageType] => GetImage(imageType);

        public Image GetImage(ImageType imageType)
        {
            return _images.TryGetValue(imageType, out var image) ? image : null;
        }

        /// <summary>
        /// Index of the icon in <see cref="ImageCollection"/>, -1 for an unknown value.
        /// </summary>
        public int IndexOf(ImageType imageType)
        {
            return _images.ContainsKey(imageType) ? (int)imageType : -1;
        }
    }
}

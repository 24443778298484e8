/*
 * Describes one detected face: its box in the image, the image ID and representative flag, a
 * thumbnail key and a Base64 thumbnail response, plus a feature string and its L2_norm. Every
 * value, including the coordinates, is stored as a string.
 */
using System;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class FaceImageIdItem : IDisposable
    {
        private bool _DisposedValue;

        public string FaceCoordinateX { get; set; }
        public string FaceCoordinateY { get; set; }
        public string FaceWidth { get; set; }
        public string FaceHeight { get; set; }
        public string ImageId { get; set; }
        public string ImageRepresentive { get; set; }
        public string ThumbnailKey { get; set; }
        public string Base64ThumbnailResponse { get; set; }

        public string Feature { get; set; }

        public string L2_norm { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                // Only a call through Dispose() clears the strings here, and Feature and L2_norm
                // are left untouched. Once the flag is set, later calls do nothing.
                if (disposing)
                {
                    FaceCoordinateX = null;
                    FaceCoordinateY = null;
                    FaceWidth = null;
                    FaceHeight = null;
                    ImageId = null;
                    ImageRepresentive = null;
                    ThumbnailKey = null;
                    Base64ThumbnailResponse = null;
                }
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }

}

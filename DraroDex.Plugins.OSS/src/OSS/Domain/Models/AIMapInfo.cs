/*
 * Describes a map by its server, its ID, its name and its size, with the picture kept as JPEG
 * bytes in MapData. The MapImage property converts between those bytes and an Image in both
 * directions.
 */
using System.Drawing;
using System.IO;
using System.Collections;
using System.Drawing.Imaging;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class AIMapInfo
    {
        public int ServerID { get; set; }
        public string MapID { get; set; } = "0";
        public string MapName { get; set; } = string.Empty;
        public int Width { get; set; }
        public int Height { get; set; }
        public Image MapImage
        {
            // Each read decodes MapData into a new Bitmap. The MemoryStream stays open because a
            // Bitmap built from a stream needs that stream for its lifetime.
            get
            {
                if (this.MapData == null)
                    return null;
                MemoryStream ms = new MemoryStream(this.MapData);
                this._MapImage = new Bitmap(ms);
                return this._MapImage;
            }
            set
            {
                // Any image set here is re-encoded as JPEG, so MapData holds a lossy copy of it.
                // Setting null clears both the bytes and the cached image.
                if (value != null)
                {
                    MemoryStream ms = new MemoryStream();
                    value.Save(ms, ImageFormat.Jpeg);
                    this.MapData = ms.ToArray();
                    this._MapImage = value;
                }
                else
                {
                    this.MapData = null;
                    this._MapImage = null;
                }
            }
        }
        public byte[] MapData { get; set; }
        public ArrayList FacilityMapItems { get; set; }

        /// <summary>
        /// This field is only written, by either accessor, and never read.
        /// </summary>
        private Image _MapImage;
    }
}

/*
 * Creates and caches the Direct2D brushes, DirectWrite text formats and bitmaps that map drawing
 * needs for a single render target. Initialize binds the target and factory and builds the fixed
 * brushes and default text format. The Get methods then build further objects on first request and
 * cache them by colour, size, icon id or caller key. Every object created goes through Keep into
 * one list, so Dispose releases them all and empties the caches. Initialize starts with Dispose,
 * which makes it safe to call again for a new target.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;
using PixelFormat = SharpDX.Direct2D1.PixelFormat;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Brushes, text formats and bitmaps the map renderers draw with, made for one render target.
    /// </summary>
    public class MapResources : ISceneResources
    {
        /// <summary>
        /// Icon bitmaps by id. A null entry records that the id has no picture, so the provider is
        /// asked only once per id.
        /// </summary>
        private readonly Dictionary<string, Bitmap> _icons = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Decoded images by caller key. The bytes are not compared, so a key returns its first
        /// result even if later calls pass different data.
        /// </summary>
        private readonly Dictionary<object, Bitmap> _images = new Dictionary<object, Bitmap>();
        /// <summary>
        /// Brushes cached by exact colour; colours that differ in any component get separate
        /// brushes.
        /// </summary>
        private readonly Dictionary<Color4, SolidColorBrush> _brushes = new Dictionary<Color4, SolidColorBrush>();
        /// <summary>
        /// Text formats cached by exact font size.
        /// </summary>
        private readonly Dictionary<float, TextFormat> _formats = new Dictionary<float, TextFormat>();
        /// <summary>
        /// Every brush, format and bitmap created here, in creation order; Dispose releases exactly
        /// these.
        /// </summary>
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public MapResources()
        {
            // Initialize reads these colours, so changing one later affects the four fixed brushes
            // only after Initialize runs again.
            HandleBrushColor = new Color4(0.2f, 0.45f, 1f, 1f);
            HandleSelectedBrushColor = new Color4(1f, 0.5f, 0f, 1f);
            TextColor = new Color4(0f, 0f, 0f, 1f);
            TextOutlineColor = new Color4(1f, 1f, 1f, 1f);
            IconColor = new Color4(0.25f, 0.4f, 0.75f, 1f);
            WarnColor = new Color4(1f, 0.15f, 0.15f, 1f);
            SectorColor = new Color4(0.2f, 0.6f, 1f, 0.35f);
            // An icon provider set to null makes GetIcon return null for every id.
            IconProvider = GetLibraryIcon;
        }

        /// <summary>
        /// Clear colour of the frame; null leaves the target as it is.
        /// </summary>
        public Color4? BackColor { get; set; }

        public Color4 HandleBrushColor { get; set; }

        public Color4 HandleSelectedBrushColor { get; set; }

        public Color4 TextColor { get; set; }

        public Color4 TextOutlineColor { get; set; }

        public Color4 IconColor { get; set; }

        public Color4 WarnColor { get; set; }

        public Color4 SectorColor { get; set; }

        /// <summary>
        /// Supplies the picture of an icon id (by default from the shared icon library); icons
        /// without a picture are drawn as coloured discs.
        /// </summary>
        public Func<string, System.Drawing.Bitmap> IconProvider { get; set; }

        public RenderTarget RenderTarget { get; private set; }

        public DirectWriteFactory DirectWriteFactory { get; private set; }

        public SolidColorBrush HandleBrush { get; private set; }

        public SolidColorBrush HandleSelectedBrush { get; private set; }

        public SolidColorBrush TextBrush { get; private set; }

        public SolidColorBrush TextOutlineBrush { get; private set; }

        public TextFormat TextFormat { get; private set; }

        public void Initialize(RenderTarget renderTarget, DirectWriteFactory directWriteFactory)
        {
            // The caches hold objects tied to the previous render target, so they are released and
            // cleared before the new target is used.
            Dispose();
            RenderTarget = renderTarget;
            DirectWriteFactory = directWriteFactory;
            HandleBrush = Keep(new SolidColorBrush(renderTarget, HandleBrushColor));
            HandleSelectedBrush = Keep(new SolidColorBrush(renderTarget, HandleSelectedBrushColor));
            TextBrush = Keep(new SolidColorBrush(renderTarget, TextColor));
            TextOutlineBrush = Keep(new SolidColorBrush(renderTarget, TextOutlineColor));
            // The default 12 pt format centres text horizontally, anchors it to the top of its
            // layout box and never wraps.
            TextFormat = Keep(new TextFormat(directWriteFactory, "Segoe UI", 12f)
            {
                TextAlignment = TextAlignment.Center,
                ParagraphAlignment = ParagraphAlignment.Near,
                WordWrapping = WordWrapping.NoWrap
            });
        }

        /// <summary>
        /// A brush of the colour, made once per colour and released with the resources.
        /// </summary>
        public SolidColorBrush GetBrush(Color4 color)
        {
            SolidColorBrush brush;
            if (!_brushes.TryGetValue(color, out brush))
            {
                // Needs Initialize to have run first, because the brush is built on RenderTarget.
                brush = Keep(new SolidColorBrush(RenderTarget, color));
                _brushes.Add(color, brush);
            }
            return brush;
        }

        public TextFormat GetTextFormat(float size)
        {
            TextFormat format;
            if (!_formats.TryGetValue(size, out format))
            {
                // Built the same way as the default TextFormat, only with the requested size.
                format = Keep(new TextFormat(DirectWriteFactory, "Segoe UI", size)
                {
                    TextAlignment = TextAlignment.Center,
                    ParagraphAlignment = ParagraphAlignment.Near,
                    WordWrapping = WordWrapping.NoWrap
                });
                _formats.Add(size, format);
            }
            return format;
        }

        /// <summary>
        /// The icon's bitmap, or null when no picture is known for its id.
        /// </summary>
        public Bitmap GetIcon(string iconId)
        {
            // These early nulls are not cached, so a provider set later still gets asked.
            if (iconId == null || IconProvider == null)
            {
                return null;
            }
            Bitmap bitmap;
            if (!_icons.TryGetValue(iconId, out bitmap))
            {
                var picture = IconProvider(iconId);
                // A null picture is cached as null; a real one becomes a kept bitmap on the
                // current target.
                bitmap = picture == null ? null : Keep(ToBitmap(picture));
                _icons[iconId] = bitmap;
            }
            return bitmap;
        }

        /// <summary>
        /// The decoded picture of encoded image bytes, kept per key (null for unreadable data).
        /// </summary>
        public Bitmap GetImage(object key, byte[] data)
        {
            // Null data is not cached, so a later call for the same key with bytes can still
            // decode them.
            if (data == null)
            {
                return null;
            }
            Bitmap bitmap;
            if (!_images.TryGetValue(key, out bitmap))
            {
                try
                {
                    using (var stream = new MemoryStream(data))
                    using (var picture = new System.Drawing.Bitmap(stream))
                    {
                        bitmap = Keep(ToBitmap(picture));
                    }
                }
                catch (ArgumentException)
                {
                    bitmap = null;
                }
                _images[key] = bitmap;
            }
            return bitmap;
        }

        /// <summary>
        /// Icon ids are ImageType names of the shared 32 pixel icon library.
        /// </summary>
        private static System.Drawing.Bitmap GetLibraryIcon(string iconId)
        {
            Garvanex.ImageType type;
            // Ids that are not ImageType names have no picture.
            if (!Enum.TryParse(iconId, out type))
            {
                return null;
            }
            // The `as` cast gives null when the stored image is not a System.Drawing.Bitmap.
            return Garvanex.Controls.UiGlobals.ImageStore32.GetImage(type) as System.Drawing.Bitmap;
        }

        private Bitmap ToBitmap(System.Drawing.Bitmap picture)
        {
            var rect = new System.Drawing.Rectangle(0, 0, picture.Width, picture.Height);
            // Cloning to 32 bpp premultiplied ARGB makes any source format share one layout. In
            // memory its bytes run B, G, R, A, which matches the B8G8R8A8 premultiplied format
            // declared below.
            using (var argb = picture.Clone(rect, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
            {
                var data = argb.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                try
                {
                    var properties = new BitmapProperties(new PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied));
                    // The buffer length is stride times height. For example, a 32 × 32 picture
                    // with a stride of 128 gives 4096 bytes.
                    return new Bitmap(RenderTarget, new Size2(picture.Width, picture.Height), new DataPointer(data.Scan0, data.Stride * data.Height), data.Stride, properties);
                }
                finally
                {
                    // Unlocking in finally releases the pixel lock even when creating the bitmap
                    // throws.
                    argb.UnlockBits(data);
                }
            }
        }

        /// <summary>
        /// Registers the object for Dispose and returns it unchanged, so creation and registration
        /// fit into one expression.
        /// </summary>
        private T Keep<T>(T disposable) where T : IDisposable
        {
            _disposables.Add(disposable);
            return disposable;
        }

        /// <summary>
        /// After this, the getters build new objects only once Initialize has supplied a render
        /// target again.
        /// </summary>
        public void Dispose()
        {
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
            _icons.Clear();
            _images.Clear();
            _brushes.Clear();
            _formats.Clear();
        }
    }
}

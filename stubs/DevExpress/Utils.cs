// Stand-in for the commercial DevExpress WinForms suite (DevExpress.Utils): only the members the
// Garvanex projects call, working on plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    /// <summary>Which values of an <see cref="AppearanceObject"/> are in force.</summary>
    public class AppearanceOptions
    {
        internal event EventHandler Changed;
        bool _useBackColor, _useForeColor, _useFont, _useTextOptions, _useImage, _useImageAlign;
        bool Set(ref bool field, bool value) { if (field != value) { field = value; Changed?.Invoke(this, EventArgs.Empty); } return value; }
        public bool UseBackColor { get => _useBackColor; set => Set(ref _useBackColor, value); }
        public bool UseForeColor { get => _useForeColor; set => Set(ref _useForeColor, value); }
        public bool UseFont { get => _useFont; set => Set(ref _useFont, value); }
        public bool UseTextOptions { get => _useTextOptions; set => Set(ref _useTextOptions, value); }
        public bool UseImage { get => _useImage; set => Set(ref _useImage, value); }
        public bool UseImageAlign { get => _useImageAlign; set => Set(ref _useImageAlign, value); }
        public bool UseHoverImage { get; set; }
        public bool UsePressedImage { get; set; }
        public bool UseDisabledImage { get; set; }
    }

    public class TextOptions
    {
        internal event EventHandler Changed;
        HorzAlignment _h; VertAlignment _v; Trimming _t; WordWrap _w;
        public HorzAlignment HAlignment { get => _h; set { _h = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get => _v; set { _v = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Trimming Trimming { get => _t; set { _t = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public WordWrap WordWrap { get => _w; set { _w = value; Changed?.Invoke(this, EventArgs.Empty); } }

        /// <summary>The content alignment these options give, or <paramref name="fallback"/> where they say Default.</summary>
        public ContentAlignment ToContentAlignment(ContentAlignment fallback)
        {
            int col = _h == HorzAlignment.Near ? 0 : _h == HorzAlignment.Center ? 1 : _h == HorzAlignment.Far ? 2 : ColumnOf(fallback);
            int row = _v == VertAlignment.Top ? 0 : _v == VertAlignment.Center ? 1 : _v == VertAlignment.Bottom ? 2 : RowOf(fallback);
            return (ContentAlignment)(1 << (row * 4 + col));
        }
        static int ColumnOf(ContentAlignment a) { int bit = (int)Math.Log((int)a, 2); return bit % 4; }
        static int RowOf(ContentAlignment a) { int bit = (int)Math.Log((int)a, 2); return bit / 4; }
    }

    public enum WordWrap { Default, NoWrap, Wrap }

    /// <summary>Colours, font, image and text layout of a part of a control; setting a value turns its Use* option on.</summary>
    public class AppearanceObject
    {
        Color _backColor, _foreColor; Font _font; Image _image; ContentAlignment _imageAlign = ContentAlignment.MiddleLeft;
        public AppearanceObject()
        {
            Options.Changed += (s, e) => OnChanged();
            TextOptions.Changed += (s, e) => OnChanged();
        }
        public event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Font Font { get => _font; set { _font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get => _image; set { _image = value; Options.UseImage = value != null; OnChanged(); } }
        public ContentAlignment ImageAlign { get => _imageAlign; set { _imageAlign = value; Options.UseImageAlign = true; OnChanged(); } }
        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
        public Image DisabledImage { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int HoverImageIndex { get; set; } = -1;
        public int PressedImageIndex { get; set; } = -1;
        public int DisabledImageIndex { get; set; } = -1;

        /// <summary>Copies the values in force onto a WinForms control.</summary>
        public void ApplyTo(Control control)
        {
            if (Options.UseBackColor) control.BackColor = BackColor;
            if (Options.UseForeColor) control.ForeColor = ForeColor;
            if (Options.UseFont && Font != null) control.Font = Font;
        }

        /// <summary>
        /// Assign copies only colours, font, image, four Use flags and the two alignments.
        /// ImageAlign, Trimming, WordWrap, UseTextOptions and UseImageAlign are left as they were,
        /// whereas DevExpress's Assign copies the whole appearance.
        /// </summary>
        public void Assign(AppearanceObject source)
        {
            _backColor = source._backColor; _foreColor = source._foreColor; _font = source._font; _image = source._image;
            Options.UseBackColor = source.Options.UseBackColor; Options.UseForeColor = source.Options.UseForeColor;
            Options.UseFont = source.Options.UseFont; Options.UseImage = source.Options.UseImage;
            TextOptions.HAlignment = source.TextOptions.HAlignment; TextOptions.VAlignment = source.TextOptions.VAlignment;
            OnChanged();
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>A list of images of one size.</summary>
    public class ImageCollection : Component
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public Size ImageSize { get; set; } = new Size(16, 16);
        public List<Image> Images { get; } = new List<Image>();
        public void AddImage(Image image) => Images.Add(image);
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>
    /// Items holds plain strings here. In DevExpress a SuperToolTip holds tool tip items, such as
    /// titles, text items and separators, each with its own text and image.
    /// </summary>
    public class SuperToolTip
    {
        public List<string> Items { get; } = new List<string>();
    }
}

namespace DevExpress.Utils.Controls
{
    public static class ControlBase
    {
        /// <summary>
        /// Clears the flag WinForms keeps on a control whose Validating was cancelled, so that focus can leave it again.
        /// A WinForms without that internal flag keeps no such state, and there is nothing to clear.
        /// </summary>
        public static void ResetValidationCanceled(System.Windows.Forms.Control control)
        {
            typeof(System.Windows.Forms.Control)
                .GetProperty("ValidationCancelled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                ?.SetValue(control, false);
        }
    }
}

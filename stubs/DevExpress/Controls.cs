// Stand-in for the commercial DevExpress WinForms suite (DevExpress.XtraEditors): user controls, labels,
// buttons, panels and split containers on their plain WinForms counterparts.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    internal static class Html
    {
        static readonly Regex Tag = new Regex("<[^>]*>", RegexOptions.Compiled);
        /// <summary>The text of an HTML-formatted string: tags dropped, &lt;br&gt; as a line break.</summary>
        public static string ToPlainText(string html)
            => html == null ? null : System.Net.WebUtility.HtmlDecode(Tag.Replace(Regex.Replace(html, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), ""));
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
    }

    public class XtraScrollableControl : ScrollableControl, System.ComponentModel.ISupportInitialize
    {
        public XtraScrollableControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        // Designer code brackets its setup with BeginInit/EndInit (added for the shell's MainView).
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();
    }

    /// <summary>A label; with AllowHtmlString its text is shown without its HTML tags.</summary>
    public class LabelControl : Label
    {
        LabelAutoSizeMode _autoSizeMode;
        bool _allowHtml;

        public LabelControl()
        {
            Appearance.Changed += (s, e) => ApplyAppearance();
            LookAndFeel = new UserLookAndFeel(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public ImageCollection HtmlImages { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public bool AllowHtmlString { get => _allowHtml; set { _allowHtml = value; Invalidate(); } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Horizontal || value == LabelAutoSizeMode.Default; FitHeight(); }
        }

        void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseImage) Image = Appearance.Image;
            if (Appearance.Options.UseImageAlign) ImageAlign = Appearance.ImageAlign;
            if (Appearance.Options.UseTextOptions)
            {
                TextAlign = Appearance.TextOptions.ToContentAlignment(TextAlign);
                AutoEllipsis = Appearance.TextOptions.Trimming == Trimming.EllipsisCharacter || Appearance.TextOptions.Trimming == Trimming.EllipsisWord || Appearance.TextOptions.Trimming == Trimming.EllipsisPath;
            }
            FitHeight();
        }

        string ShownText => AllowHtmlString ? Html.ToPlainText(Text) : Text;

        /// <summary>With vertical auto-size the width stays and the height grows to the wrapped text.</summary>
        void FitHeight()
        {
            if (_autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            var size = TextRenderer.MeasureText(ShownText ?? "", Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak);
            Height = size.Height + Padding.Vertical;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (!AllowHtmlString) return base.GetPreferredSize(proposedSize);
            var size = TextRenderer.MeasureText(ShownText ?? "", Font);
            return new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With AllowHtmlString this stub only strips the tags and draws plain text, and
            // HtmlImages is never used. DevExpress instead renders the supported tags as
            // formatting: bold, italic, colours and images.
            if (!AllowHtmlString) { base.OnPaint(e); return; }
            var flags = TextFormatFlags.WordBreak | (AutoEllipsis ? TextFormatFlags.EndEllipsis : 0);
            TextRenderer.DrawText(e.Graphics, ShownText, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }
    }

    public class SimpleButtonImageOptions
    {
        readonly SimpleButton _owner;
        Image _image; ImageLocation _location;
        internal SimpleButtonImageOptions(SimpleButton owner) { _owner = owner; }
        public Image Image { get => _image; set { _image = value; _owner.ApplyImage(); } }
        public ImageLocation Location { get => _location; set { _location = value; _owner.ApplyImage(); } }
    }

    /// <summary>A push button; ImageOptions place its image.</summary>
    public class SimpleButton : Button
    {
        DefaultBoolean _showFocusRectangle = DefaultBoolean.Default;
        bool _allowFocus = true;

        bool _hover, _pressed;

        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); if (Appearance.Options.UseImage) ImageOptions.Image = Appearance.Image; };
            LookAndFeel = new UserLookAndFeel(this);
        }

        protected override void OnMouseEnter(EventArgs e) { _hover = true; ApplyImage(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { _hover = _pressed = false; ApplyImage(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { _pressed = e.Button == MouseButtons.Left; ApplyImage(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; ApplyImage(); base.OnMouseUp(e); }
        protected override void OnEnabledChanged(EventArgs e) { ApplyImage(); base.OnEnabledChanged(e); }

        /// <summary>The Appearance image for the button's state: disabled, pressed, hovered, or the plain image.</summary>
        Image StateImage
        {
            get
            {
                var a = Appearance;
                if (!Enabled && (a.Options.UseDisabledImage || AppearanceDisabled.Options.UseImage)) return AppearanceDisabled.Options.UseImage ? AppearanceDisabled.Image : a.DisabledImage;
                if (_pressed && a.Options.UsePressedImage && a.PressedImage != null) return a.PressedImage;
                if (_hover && a.Options.UseHoverImage && a.HoverImage != null) return a.HoverImage;
                return null;
            }
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public new Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public ImageLocation ImageLocation { get => ImageOptions.Location; set => ImageOptions.Location = value; }
        public DefaultBoolean ShowFocusRectangle { get => _showFocusRectangle; set { _showFocusRectangle = value; Invalidate(); } }
        public bool AllowFocus { get => _allowFocus; set { _allowFocus = value; SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
        protected override bool ShowFocusCues => _showFocusRectangle == DefaultBoolean.False ? false : _showFocusRectangle == DefaultBoolean.True || base.ShowFocusCues;

        internal void ApplyImage()
        {
            var image = StateImage ?? ImageOptions.Image;
            base.Image = image;
            switch (ImageOptions.Location)
            {
                case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                case ImageLocation.BottomCenter: ImageAlign = ContentAlignment.BottomCenter; TextImageRelation = TextImageRelation.TextAboveImage; break;
                case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                case ImageLocation.MiddleCenter: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.Overlay; break;
                default: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = image != null && !string.IsNullOrEmpty(Text) ? TextImageRelation.ImageBeforeText : TextImageRelation.Overlay; break;
            }
        }
    }

    /// <summary>A button with a drop-down arrow: a click on the arrow raises ShowDropDownControl, a click elsewhere Click.</summary>
    public class DropDownButton : SimpleButton
    {
        const int ArrowWidth = 16;
        DropDownArrowStyle _arrowStyle;

        public event ShowDropDownControlEventHandler ShowDropDownControl;
        public DropDownArrowStyle DropDownArrowStyle
        {
            get => _arrowStyle;
            set { _arrowStyle = value; Padding = new Padding(Padding.Left, Padding.Top, ArrowVisible ? ArrowWidth : 0, Padding.Bottom); Invalidate(); }
        }
        bool ArrowVisible => _arrowStyle != DropDownArrowStyle.Hide;

        /// <summary>
        /// Only the ShowDropDownControl event is raised here. This stub has no DropDownControl
        /// property for the arrow to open, unlike DevExpress, which shows the menu or popup
        /// assigned to that property when the arrow is clicked.
        /// </summary>
        void ShowDropDown() => ShowDropDownControl?.Invoke(this, new ShowDropDownControlEventArgs());

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ArrowVisible && ClientRectangle.Contains(e.Location) && e.X >= Width - ArrowWidth)
            {
                ShowDropDown();
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!ArrowVisible) return;
            var arrow = new Rectangle(Width - ArrowWidth, 0, ArrowWidth, Height);
            if (_arrowStyle == DropDownArrowStyle.SplitButton)
                pevent.Graphics.DrawLine(SystemPens.ControlDark, arrow.Left, 3, arrow.Left, Height - 4);
            TextRenderer.DrawText(pevent.Graphics, "\u25BE", Font, arrow, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    public class PanelControl : Panel
    {
        BorderStyles _borderStyle;
        public PanelControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set { _borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }

    public class SplitGroupPanel : XtraScrollableControl
    {
        internal SplitGroupPanel(SplitContainerControl owner, bool first) { Owner = owner; First = first; Dock = DockStyle.Fill; }
        readonly SplitContainerControl Owner;
        readonly bool First;
        public int MinSize
        {
            get => First ? Owner.Splitter.Panel1MinSize : Owner.Splitter.Panel2MinSize;
            set { if (First) Owner.Splitter.Panel1MinSize = value; else Owner.Splitter.Panel2MinSize = value; }
        }
        public bool ShowCaption { get; set; }
    }

    /// <summary>Two panels beside (Horizontal) or above each other, with a movable splitter.</summary>
    public class SplitContainerControl : Control, System.ComponentModel.ISupportInitialize
    {
        // Designer code brackets its setup with BeginInit/EndInit (added for the shell's MainView).
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();

        internal readonly SplitContainer Splitter = new SplitContainer { Dock = DockStyle.Fill };
        SplitPanelVisibility _visibility;
        SplitFixedPanel _fixedPanel = SplitFixedPanel.Panel1;

        public SplitContainerControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Panel1 = new SplitGroupPanel(this, true);
            Panel2 = new SplitGroupPanel(this, false);
            Splitter.Panel1.Controls.Add(Panel1);
            Splitter.Panel2.Controls.Add(Panel2);
            Splitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            Splitter.SplitterMoving += (s, e) =>
            {
                var args = new SplitMovingEventArgs(Horizontal ? e.SplitX : e.SplitY);
                SplitterMoving?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            Controls.Add(Splitter);
            Size = new Size(400, 200);
        }

        public event SplitMovingEventHandler SplitterMoving;
        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public bool Horizontal
        {
            get => Splitter.Orientation == Orientation.Vertical;
            set => Splitter.Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }
        public int SplitterPosition { get => Splitter.SplitterDistance; set => Splitter.SplitterDistance = value; }
        public SplitPanelVisibility PanelVisibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                Splitter.Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                Splitter.Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }
        public SplitFixedPanel FixedPanel
        {
            get => _fixedPanel;
            set
            {
                _fixedPanel = value;
                Splitter.FixedPanel = value == XtraEditors.SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1
                    : value == XtraEditors.SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None;
            }
        }
    }

    public class SplitterControl : Splitter
    {
        public SplitterControl() { LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>A list box; with AllowHtmlDraw the items' HTML tags are not shown.</summary>
    public class ListBoxControl : ListBox, System.ComponentModel.ISupportInitialize
    {
        DefaultBoolean _allowHtmlDraw;
        public ListBoxControl() { DrawMode = DrawMode.OwnerDrawFixed; }
        // Designer code brackets its setup with BeginInit/EndInit (added for the access-control action editor).
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        public DefaultBoolean AllowHtmlDraw { get => _allowHtmlDraw; set { _allowHtmlDraw = value; Invalidate(); } }
        public ImageCollection HtmlImages { get; set; }
        public bool ShowFocusRect { get; set; } = true;
        BorderStyles _borderStyle;
        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set { _borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        internal string GetShownText(object item)
        {
            var text = GetItemText(item);
            return _allowHtmlDraw == DefaultBoolean.True ? Html.ToPlainText(text) : text;
        }

        public BaseListBoxViewInfo GetViewInfo() => new BaseListBoxViewInfo(this);

        /// <summary>
        /// With AllowHtmlDraw set to True this stub only removes the tags from each item's text and
        /// draws what is left. DevExpress instead renders those tags as formatting.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
                TextRenderer.DrawText(e.Graphics, GetShownText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            if (ShowFocusRect) e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseListBoxViewInfo
    {
        readonly ListBoxControl _owner;
        internal BaseListBoxViewInfo(ListBoxControl owner) { _owner = owner; }

        /// <summary>The size that shows every item: the widest item's text, all items' height, plus the border.</summary>
        public Size CalcBestFit(Graphics g)
        {
            int width = 0;
            foreach (var item in _owner.Items)
                width = Math.Max(width, TextRenderer.MeasureText(g, _owner.GetShownText(item), _owner.Font).Width);
            int border = _owner.Height - _owner.ClientSize.Height;
            return new Size(width + border + 4, _owner.Items.Count * _owner.ItemHeight + border);
        }
    }
}

/*
 * Static helpers that give controls and DevExpress editors the shared look. ApplyControlStyle maps
 * a ControlStyleKind and then a Style to colors and fonts; when both set the same property, the
 * Style wins because it is applied second. Other helpers set transparent backgrounds, scale
 * controls created in code to the container's DPI, switch a tree to a compact look and configure
 * grid lookup editors. The two cached fonts are built once from Control.DefaultFont and shared by
 * every control that receives them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Applies the shared look to controls and editor settings.
    /// </summary>
    public static class Ui
    {
        private static readonly Font BoldFont = new Font(Control.DefaultFont, FontStyle.Bold);
        /// <summary>
        /// Bold, with a size two units larger than the default font's, in the same family; a
        /// default size of 8.25 gives 10.25.
        /// </summary>
        private static readonly Font CaptionFont = new Font(Control.DefaultFont.FontFamily, Control.DefaultFont.Size + 2, FontStyle.Bold);

        /// <summary>
        /// Named look sets for whole grids and trees.
        /// </summary>
        public enum ControlStyles
        {
            Default,
            CompactTreeGridStyle
        }

        /// <summary>
        /// Applies the control's own ControlStyle (from its GarvanexControlProperties).
        /// </summary>
        public static void ApplyControlStyle(this Control control)
        {
            // Controls that do not implement IGarvanexControl, or that return null properties, are
            // left unchanged.
            if (control is IGarvanexControl garvanexControl && garvanexControl.GarvanexControlProperties != null)
                ApplyControlStyle(control, garvanexControl.GarvanexControlProperties.ControlStyle, garvanexControl.GarvanexControlProperties.UiStyleConrtollerStyle);
        }

        public static void ApplyControlStyle(this Control control, ControlStyleKind kind)
        {
            // Style.Default matches no case in the second switch, so only the kind is applied.
            ApplyControlStyle(control, kind, Style.Default);
        }

        private static void ApplyControlStyle(Control control, ControlStyleKind kind, Style style)
        {
            // Kinds that are not listed change nothing, and nothing is reset beforehand, so a
            // control switched from Header to an unlisted kind keeps the header colors.
            switch (kind)
            {
                case ControlStyleKind.Header:
                case ControlStyleKind.HeaderText:
                case ControlStyleKind.HeaderButton:
                case ControlStyleKind.Dark:
                    control.BackColor = UiGlobals.HeaderBackColor;
                    control.ForeColor = UiGlobals.HeaderForeColor;
                    break;
                case ControlStyleKind.Footer:
                case ControlStyleKind.FooterPanel:
                case ControlStyleKind.FooterPanelStyle:
                    control.BackColor = UiGlobals.FooterBackColor;
                    break;
                case ControlStyleKind.Transparent:
                case ControlStyleKind.PanelTransparent:
                case ControlStyleKind.LabelTransparent:
                case ControlStyleKind.ButtonTransparent:
                case ControlStyleKind.TransparentButton:
                    SetTransparent(control);
                    break;
                case ControlStyleKind.HelperText:
                case ControlStyleKind.Comment:
                case ControlStyleKind.GreySmallControl:
                case ControlStyleKind.ReadOnly:
                    control.ForeColor = UiGlobals.DisabledTextColor;
                    break;
                case ControlStyleKind.Warning:
                case ControlStyleKind.NonHealthy:
                    control.ForeColor = Color.DarkOrange;
                    break;
                case ControlStyleKind.Link:
                case ControlStyleKind.LinkButton:
                case ControlStyleKind.SmallControlLink:
                    control.ForeColor = SystemColors.HotTrack;
                    break;
                case ControlStyleKind.RegularControlBold:
                case ControlStyleKind.FieldLabel:
                    control.Font = BoldFont;
                    break;
                case ControlStyleKind.ModalCaption:
                case ControlStyleKind.ControlTitleFontStyle:
                case ControlStyleKind.TitleLabelStyle:
                    control.Font = CaptionFont;
                    break;
            }

            // Applied after the kind, so Header combined with ErrorStyle ends up with the header
            // background and Firebrick text.
            switch (style)
            {
                case Style.ErrorStyle:
                case Style.Alert:
                    control.ForeColor = Color.Firebrick;
                    break;
                case Style.Warning:
                case Style.WarningStyle:
                case Style.WarningTextAppearance:
                    control.ForeColor = Color.DarkOrange;
                    break;
                case Style.Secondary:
                case Style.LabelSmallGray:
                case Style.Comment:
                    control.ForeColor = UiGlobals.DisabledTextColor;
                    break;
                case Style.Title:
                case Style.TitleStyle:
                case Style.DetailedLabelTitle:
                    control.Font = BoldFont;
                    break;
            }
        }

        /// <summary>
        /// A transparent background where the control supports one (others refuse it with ArgumentException).
        /// </summary>
        private static void SetTransparent(Control control)
        {
            try
            {
                control.BackColor = Color.Transparent;
            }
            catch (ArgumentException)
            {
                // Controls that refuse Color.Transparent get their parent's background instead, or
                // the system control color when they have no parent.
                control.BackColor = control.Parent?.BackColor ?? SystemColors.Control;
            }
        }

        /// <summary>
        /// Scales a control created in code to the DPI of the container it goes into.
        /// </summary>
        public static void ScaleToContainer(this Control control, Control container)
        {
            if (container == null)
                return;

            float dpi;
            // Only the horizontal DPI is read, and the same factor is used for both axes.
            using (var graphics = container.CreateGraphics())
                dpi = graphics.DpiX;

            // 96 DPI gives a factor of 1; 144 DPI gives 1.5, which enlarges the control by half in
            // each direction.
            var factor = dpi / 96f;
            // A factor within 0.01 of 1, such as 1.005, is treated as 1 and the control is not
            // scaled.
            if (Math.Abs(factor - 1f) > 0.01f)
                control.Scale(new SizeF(factor, factor));
        }

        public static void ApplyUiStyle(TreeList treeList, ControlStyles style)
        {
            // Default changes nothing, so applying it later does not undo the compact settings.
            if (style == ControlStyles.CompactTreeGridStyle)
            {
                treeList.OptionsView.ShowIndicator = false;
                treeList.OptionsView.ShowHorzLines = false;
                treeList.OptionsView.ShowVertLines = false;
                // The row height is the default font height plus 4, with a minimum of 18: a
                // 13-pixel font gives 18, a 16-pixel font gives 20.
                treeList.RowHeight = Math.Max(18, Control.DefaultFont.Height + 4);
            }
        }

        /// <summary>
        /// Usual look of a grid lookup: no null text, the popup filtered by the typed text.
        /// </summary>
        public static void DefaultUi(Garvanex.Controls.UserControls.GarvanexRepositoryItemGridLookUpEdit properties, DevExpress.XtraEditors.PopupFilterMode filterMode = DevExpress.XtraEditors.PopupFilterMode.Contains)
        {
            // Contains is used unless the caller passes another filter mode.
            properties.PopupFilterMode = filterMode;
            properties.NullText = string.Empty;
        }

        /// <summary>
        /// Lets the editor draw HTML text with &lt;image=N&gt; tags taken from images.
        /// </summary>
        public static void AllowHtmlDraw(this Garvanex.Controls.UserControls.GarvanexRepositoryItemGridLookUpEdit properties, ImageCollection images)
        {
            properties.IsHtmlDraw = true;
            // The editor looks up the images for the image tags in its text in this collection.
            properties.HtmlImages = images;
        }
    }
}

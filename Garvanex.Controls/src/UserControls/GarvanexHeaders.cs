/*
 * Builds the header and footer strips of views. The view header puts a caption label, a search box
 * and a button panel side by side, and its HeaderMode flags decide which of them show, the dark
 * colours and the caption alignment; ApplyMode runs in the constructor and again on every mode
 * change. The table header wraps one view header set to Table mode and forwards its settings to
 * it, either directly or through TableHeaderOptions. The footer is a filled panel into which
 * AddButtonRow docks a right-to-left row of buttons; the dialog footer uses it for Cancel and OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;

namespace Garvanex.Controls.UserControls
{
    /// <summary>
    /// Header of a view: the caption (Text), a search box, and a panel for the view's buttons
    /// (<see cref="ControlPanel"/>); <see cref="HeaderMode"/> picks which of them show.
    /// </summary>
    public class GarvanexViewHeaderControl : UserControl
    {
        /// <summary>
        /// Values are bits meant to be combined; several names are aliases with the same number,
        /// for example CaptionOnly, Plain, Header and SectionHeader are all 1.
        /// </summary>
        [Flags]
        public enum ViewHeaderControlMode
        {
            None = 0,
            Title = 1,
            ControlPanel = 2,
            Search = 4,
            Close = 8,
            Save = 16,
            Ok = 32,
            OkCancel = 64,
            ShowCancelAccept = 128,
            HelpButton = 256,
            NoImage = 512,
            NoNavigation = 1024,
            NoClose = 2048,
            // A dark header band: the title shows.
            Dark = 4096 | Title,
            Center = 8192,
            Left = 16384,
            // A caption shown as a link: the title shows.
            Link = 32768 | Title,
            // Buttons drawn as icons beside the title: the title shows.
            IconButtons = 65536 | Title,
            ErrorsOnly = 131072,
            ErrorsAndWarnings = 262144,
            // A title with a description below it: the title shows.
            TitleDescription = 524288 | Title,
            Expanded = 1048576,
            /// <summary>
            /// Default is 3 (caption and buttons); View, Table, ResourceManagement, FullHeader and
            /// Complete are all 7, adding the search box.
            /// </summary>
            Default = Title | ControlPanel,
            CaptionOnly = Title,
            PanelOnly = ControlPanel,
            Plain = Title,
            Header = Title,
            SectionHeader = Title,
            FormHeader = Title | ControlPanel,
            Dialog = Title | ControlPanel,
            Detail = Title | ControlPanel,
            View = Title | ControlPanel | Search,
            Table = Title | ControlPanel | Search,
            Container = ControlPanel,
            ResourceManagement = Title | ControlPanel | Search,
            HeaderAndButtons = Title | ControlPanel,
            FullHeader = Title | ControlPanel | Search,
            Complete = Title | ControlPanel | Search
        }

        /// <summary>
        /// Docked Left and auto-sized by default; a Center mode switches it to Fill in ApplyMode.
        /// </summary>
        private readonly GarvanexLabel _title = new GarvanexLabel { Dock = DockStyle.Left, AutoSize = true, Padding = new Padding(4, 6, 4, 6), Name = "Title" };
        private ViewHeaderControlMode _headerMode = ViewHeaderControlMode.Default;
        private bool _isFormHeader;
        private bool _drawLine;

        public GarvanexViewHeaderControl()
        {
            // Redraws the whole control on resize, so the line OnPaint draws on the bottom row
            // moves with the height.
            SetStyle(ControlStyles.ResizeRedraw, true);
            ControlPanel = new GarvanexFlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Name = "ControlPanel" };
            SearchControl = new GarvanexSearchControl { Dock = DockStyle.Right, Width = 200, Name = "SearchControl" };
            // Docking is laid out from the last added control back, so ControlPanel takes the
            // right edge first, SearchControl sits to its left and the caption takes what remains.
            Controls.Add(_title);
            Controls.Add(SearchControl);
            Controls.Add(ControlPanel);
            // Sets visibility for the Default mode before the control is first shown.
            ApplyMode();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexFlowLayoutPanel ControlPanel { get; }

        [Browsable(false)]
        public GarvanexSearchControl SearchControl { get; }

        [Localizable(true)]
        public override string Text
        {
            get => _title.Text;
            set => _title.Text = value;
        }

        public ViewHeaderControlMode HeaderMode
        {
            get => _headerMode;
            // Each assignment reapplies visibility, colours and alignment, even when the value is
            // unchanged.
            set { _headerMode = value; ApplyMode(); }
        }

        /// <summary>
        /// Header of a dialog form: larger, bold caption.
        /// </summary>
        public bool IsFormHeader
        {
            get => _isFormHeader;
            set
            {
                _isFormHeader = value;
                // A new bold font three points larger than the control's own, for example 8.25
                // becomes 11.25; false puts the control's font back.
                _title.Font = value ? new Font(Font.FontFamily, Font.Size + 3, FontStyle.Bold) : Font;
            }
        }

        /// <summary>
        /// Draws a line under the header.
        /// </summary>
        public bool? DrawLine
        {
            get => _drawLine;
            // Null counts as false, so the getter never returns null.
            set { _drawLine = value ?? false; Invalidate(); }
        }

        public ImageCollection HtmlImages
        {
            get => _title.HtmlImages;
            set => _title.HtmlImages = value;
        }

        public DefaultBoolean AllowGlyphSkinning
        {
            get => _title.AllowGlyphSkinning;
            set => _title.AllowGlyphSkinning = value;
        }

        public bool AllowHtmlString
        {
            get => _title.AllowHtmlString;
            set => _title.AllowHtmlString = value;
        }

        /// <summary>
        /// Reads only the Title, ControlPanel, Search, Dark and Center bits of the mode.
        /// </summary>
        private void ApplyMode()
        {
            _title.Visible = (_headerMode & ViewHeaderControlMode.Title) != 0;
            ControlPanel.Visible = (_headerMode & ViewHeaderControlMode.ControlPanel) != 0;
            SearchControl.Visible = (_headerMode & ViewHeaderControlMode.Search) != 0;

            if (_headerMode.HasFlag(ViewHeaderControlMode.Dark))
            {
                BackColor = UiGlobals.HeaderBackColor;
                _title.ForeColor = UiGlobals.HeaderForeColor;
            }

            // With Fill the label spans the width left between the left edge and the right-docked
            // parts, so centred text sits in that free space.
            _title.Dock = (_headerMode & ViewHeaderControlMode.Center) != 0 ? DockStyle.Fill : DockStyle.Left;
            _title.TextAlign = (_headerMode & ViewHeaderControlMode.Center) != 0 ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Mono measures an auto-sized control by its children docked Top, Bottom or Fill alone; the
        /// parts here dock to the sides, so the height is that of the highest part the mode shows.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // Example: base height 10, Padding.Vertical 4, caption 25, panel 32, search hidden:
            // 29, then 36; the search box is skipped, giving 36.
            var size = base.GetPreferredSize(proposedSize);
            var parts = new (Control Part, ViewHeaderControlMode Mode)[]
                { (_title, ViewHeaderControlMode.Title), (ControlPanel, ViewHeaderControlMode.ControlPanel), (SearchControl, ViewHeaderControlMode.Search) };
            foreach (var (part, mode) in parts)
            {
                // Parts whose mode bit is off are not measured, whatever their Visible value.
                if ((_headerMode & mode) != 0)
                    size.Height = Math.Max(size.Height, part.GetPreferredSize(proposedSize).Height + Padding.Vertical);
            }

            return size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_drawLine)
            {
                // Drawn on the last pixel row across the full width, after the base painting so it
                // stays on top.
                using (var pen = new Pen(SystemColors.ControlDark))
                    e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            }
        }
    }

    /// <summary>
    /// Header settings of a table view.
    /// </summary>
    public class TableHeaderOptions
    {
        /// <summary>
        /// Holds no state of its own: every property reads and writes the wrapped header, so
        /// changes made here and on the header are the same.
        /// </summary>
        private readonly GarvanexViewHeaderControl _header;

        internal TableHeaderOptions(GarvanexViewHeaderControl header)
        {
            _header = header;
        }

        public string Text
        {
            get => _header.Text;
            set => _header.Text = value;
        }

        public GarvanexViewHeaderControl.ViewHeaderControlMode HeaderMode
        {
            get => _header.HeaderMode;
            set => _header.HeaderMode = value;
        }

        public bool IsFormHeader
        {
            get => _header.IsFormHeader;
            set => _header.IsFormHeader = value;
        }
    }

    /// <summary>
    /// Header above a table: caption, search box and a panel of buttons.
    /// </summary>
    public class GarvanexTableHeaderControl : UserControl
    {
        /// <summary>
        /// Table mode shows caption, buttons and search box; Fill makes the inner header take the
        /// whole control.
        /// </summary>
        private readonly GarvanexViewHeaderControl _header = new GarvanexViewHeaderControl { Dock = DockStyle.Fill, HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Table };

        public GarvanexTableHeaderControl()
        {
            HeaderOptions = new TableHeaderOptions(_header);
            Controls.Add(_header);
            // Starting height; the inner header's own preferred size does not change it.
            Height = 36;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableHeaderOptions HeaderOptions { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexFlowLayoutPanel ControlPanel => _header.ControlPanel;

        public GarvanexSearchControl SearchControl => _header.SearchControl;

        public GarvanexViewHeaderControl.ViewHeaderControlMode HeaderMode
        {
            get => _header.HeaderMode;
            set => _header.HeaderMode = value;
        }

        public bool IsFormHeader
        {
            get => _header.IsFormHeader;
            set => _header.IsFormHeader = value;
        }

        /// <summary>
        /// Sets the panel's Visible directly; the next HeaderMode assignment recomputes it from the
        /// mode and overwrites this value.
        /// </summary>
        public bool IsButtonPanelVisible
        {
            get => ControlPanel.Visible;
            set => ControlPanel.Visible = value;
        }
    }

    /// <summary>
    /// Footer of a view: a panel for its buttons (the view lays them out in it, docked).
    /// </summary>
    public class GarvanexViewFooterControl : UserControl
    {
        public GarvanexViewFooterControl()
        {
            // The area a view lays its buttons out in, filling the footer below any fixed height.
            Panel = new Panel { Dock = DockStyle.Fill, Name = "Panel" };
            Panel.BackColor = UiGlobals.FooterBackColor;
            Controls.Add(Panel);
            // Starting height; AddButtonRow rows are auto-sized, so an auto-sized footer follows
            // their height instead.
            Height = 44;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel Panel { get; }

        /// <summary>
        /// A row of buttons filling the panel, right to left; it measures its buttons, so an auto-sized footer is
        /// as high as they are.
        /// </summary>
        protected internal void AddButtonRow(params Control[] buttons)
        {
            // RightToLeft puts the first button given at the right edge and each following one to
            // its left; WrapContents false keeps them on one line.
            var row = new GarvanexFlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, WrapContents = false, Name = "Buttons" };
            row.Controls.AddRange(buttons);
            Panel.Controls.Add(row);
        }
    }

    /// <summary>
    /// Footer of a dialog with OK and Cancel.
    /// </summary>
    public class DialogViewFooterControl : GarvanexViewFooterControl
    {
        public DialogViewFooterControl()
        {
            CancelButton = new GarvanexSimpleButton { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Margin = new Padding(4, 8, 8, 8) };
            OkButton = new GarvanexSimpleButton { Name = "OkButton", Text = "OK", DialogResult = DialogResult.OK, Margin = new Padding(4, 8, 4, 8) };
            // Cancel is passed first, so it sits at the far right with OK to its left; its 8-pixel
            // right margin keeps it off the edge.
            AddButtonRow(CancelButton, OkButton);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexSimpleButton OkButton { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexSimpleButton CancelButton { get; }
    }
}

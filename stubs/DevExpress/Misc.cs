// Stand-in for the commercial DevExpress WinForms suite: bar codes (QR codes drawn with QRCoder), printing
// units and export settings, data error info, the property grid, and lookup filter modes.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraVerticalGrid;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates several DevExpress types with small local versions. BarCodeControl asks its
    /// Symbology for a square grid of modules and paints it centred, with each module at most 4
    /// pixels unless AutoModule is set. QRCodeGenerator maps its settings onto QRCoder.
    /// PropertyGridControl wraps a WinForms PropertyGrid and reapplies its sort whenever either
    /// options object changes.
    /// </summary>
    public enum PopupFilterMode { Default, StartsWith, Contains }

    /// <summary>Draws its Text as the bar code of its Symbology, in Appearance's colours.</summary>
    public class BarCodeControl : Control
    {
        BarCodeGeneratorBase _symbology = new QRCodeGenerator();
        BorderStyles _borderStyle;

        public BarCodeControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Appearance.Changed += (s, e) => Invalidate();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarCodeGeneratorBase Symbology { get => _symbology; set { _symbology = value; Invalidate(); } }
        public bool AutoModule { get; set; }
        public bool ShowText { get; set; } = true;
        public BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; Invalidate(); } }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var back = Appearance.Options.UseBackColor ? Appearance.BackColor : BackColor;
            var fore = Appearance.Options.UseForeColor ? Appearance.ForeColor : ForeColor;
            e.Graphics.Clear(back);
            var area = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            int textHeight = ShowText ? Font.Height : 0;
            var codeArea = new Rectangle(area.X, area.Y, area.Width, area.Height - textHeight);
            bool[,] modules = string.IsNullOrEmpty(Text) ? null : _symbology?.Encode(Text);
            if (modules != null && codeArea.Width > 0 && codeArea.Height > 0)
            {
                int count = modules.GetLength(0);
                int module = Math.Max(1, Math.Min(codeArea.Width, codeArea.Height) / count);
                if (!AutoModule) module = Math.Max(1, Math.Min(module, 4));
                int size = module * count;
                int left = codeArea.X + (codeArea.Width - size) / 2, top = codeArea.Y + (codeArea.Height - size) / 2;
                using (var brush = new SolidBrush(fore))
                    for (int y = 0; y < count; y++)
                        for (int x = 0; x < count; x++)
                            if (modules[y, x]) e.Graphics.FillRectangle(brush, left + x * module, top + y * module, module, module);
            }
            if (ShowText) TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(area.X, area.Bottom - textHeight, area.Width, textHeight), fore, TextFormatFlags.HorizontalCenter);
            if (_borderStyle != BorderStyles.NoBorder) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }
}

namespace DevExpress.XtraPrinting.BarCode
{
    public enum QRCodeCompactionMode { AlphaNumeric, Numeric, Byte }
    public enum QRCodeErrorCorrectionLevel { L, M, Q, H }
    public enum QRCodeVersion { AutoVersion, Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10 }

    public abstract class BarCodeGeneratorBase
    {
        /// <summary>The dark (true) and light modules of the code for a text, row by row.</summary>
        public abstract bool[,] Encode(string text);
    }

    public class QRCodeGenerator : BarCodeGeneratorBase
    {
        public QRCodeCompactionMode CompactionMode { get; set; } = QRCodeCompactionMode.AlphaNumeric;
        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; } = QRCodeErrorCorrectionLevel.L;
        public QRCodeVersion Version { get; set; }
        public bool IncludeQuietZone { get; set; } = true;

        public override bool[,] Encode(string text)
        {
            var level = (QRCoder.QRCodeGenerator.ECCLevel)(int)ErrorCorrectionLevel;
            var mode = CompactionMode == QRCodeCompactionMode.Byte ? QRCoder.QRCodeGenerator.EciMode.Utf8 : QRCoder.QRCodeGenerator.EciMode.Default;
            int version = Version == QRCodeVersion.AutoVersion ? -1 : (int)Version;
            using (var generator = new QRCoder.QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, level, false, false, mode, version))
            {
                var rows = data.ModuleMatrix;
                int quiet = IncludeQuietZone ? 0 : 4, count = rows.Count - 2 * quiet;
                var modules = new bool[count, count];
                for (int y = 0; y < count; y++)
                    for (int x = 0; x < count; x++) modules[y, x] = rows[y + quiet][x + quiet];
                return modules;
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum ExportTarget { Csv, Xls, Xlsx, Pdf, Html, Text, Rtf }

    public class ExportOptionsBase { }

    public static class GraphicsUnitConverter
    {
        static float PerInch(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Point: return 72f;
                case GraphicsUnit.Inch: return 1f;
                case GraphicsUnit.Document: return 300f;
                case GraphicsUnit.Millimeter: return 25.4f;
                default: return 96f;
            }
        }
        /// <summary>A length in another unit; pixels are taken at 96 per inch.</summary>
        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit) => value * PerInch(toUnit) / PerInch(fromUnit);
    }
}

namespace DevExpress.Drawing.Printing
{
    public enum DXPaperKind { Custom, Letter, Legal, A3, A4, A5 }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical }

    public class ErrorInfo
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; }
    }

    /// <summary>A row that tells its errors; the grid shows them on its cells and row.</summary>
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }
}

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertySort { NoSort, Alphabetical, Categorized }

    public class PGridOptionsBehavior
    {
        internal Action Changed;
        PropertySort _sort = PropertySort.Categorized;
        public PropertySort PropertySort { get => _sort; set { _sort = value; Changed?.Invoke(); } }
    }

    public class PGridOptionsView
    {
        internal Action Changed;
        bool _rootCategories = true;
        public bool ShowRootCategories { get => _rootCategories; set { _rootCategories = value; Changed?.Invoke(); } }
        public bool AutoScaleBands { get; set; }
        public int FixedLineWidth { get; set; } = 2;
        public int MinRowAutoHeight { get; set; }
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    /// <summary>Edits the properties of its selected objects, on a WinForms PropertyGrid.</summary>
    public class PropertyGridControl : Control, ISupportInitialize
    {
        readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public PropertyGridControl()
        {
            OptionsBehavior.Changed = OptionsView.Changed = Apply;
            Controls.Add(_grid);
            Apply();
        }

        public PGridOptionsBehavior OptionsBehavior { get; } = new PGridOptionsBehavior();
        public PGridOptionsView OptionsView { get; } = new PGridOptionsView();
        public bool AutoGenerateRows { get; set; } = true;
        public object[] SelectedObjects { get => _grid.SelectedObjects; set => _grid.SelectedObjects = value ?? new object[0]; }

        /// <summary>The control editing a value now, or null.</summary>
        public Control ActiveEditor
        {
            get
            {
                Control c = _grid;
                while (c is ContainerControl container && container.ActiveControl != null) c = container.ActiveControl;
                return c != _grid && c is TextBoxBase && c.Focused ? c : null;
            }
        }

        public void UpdateData() => _grid.Refresh();
        public void CloseEditor() { if (ActiveEditor != null) _grid.Focus(); }
        public void BestFit() => _grid.Refresh();
        public void BeginInit() => SuspendLayout();
        public void EndInit() { ResumeLayout(); Apply(); }

        void Apply()
        {
            _grid.PropertySort = OptionsBehavior.PropertySort == PropertySort.NoSort ? System.Windows.Forms.PropertySort.NoSort
                : OptionsBehavior.PropertySort == PropertySort.Alphabetical || !OptionsView.ShowRootCategories ? System.Windows.Forms.PropertySort.Alphabetical
                : System.Windows.Forms.PropertySort.CategorizedAlphabetical;
        }
    }
}

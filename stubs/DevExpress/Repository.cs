// Stand-in for the commercial DevExpress WinForms suite (DevExpress.XtraEditors.Repository): the settings of
// each editor kind. An editor reads them from its Properties; a grid column uses them to show and edit cells.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public enum ExportMode { Default, Value, DisplayText }

    public class RepositoryItem : Component, ISupportInitialize
    {
        int _initCount;
        bool _autoHeight = true, _readOnly;
        BorderStyles _borderStyle;
        /// <summary>
        /// NullText starts as an empty string for every editor kind here, the lookup editors
        /// included; in DevExpress a lookup editor starts with "[EditValue is null]", so a lookup
        /// without a value shows blank text in this stub.
        /// </summary>
        string _nullText = "";

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
            LookAndFeel = new UserLookAndFeel(this);
        }

        /// <summary>Raised when a setting changes, so the owning editor shows it.</summary>
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler EditValueChanged;

        public BaseEdit OwnerEdit { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public ExportMode ExportMode { get; set; }
        public bool AutoHeight { get => _autoHeight; set { _autoHeight = value; OnPropertiesChanged(); } }
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnPropertiesChanged(); } }
        public BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; OnPropertiesChanged(); } }
        public string NullText { get => _nullText; set { _nullText = value ?? ""; OnPropertiesChanged(); } }

        public virtual void BeginInit() => _initCount++;
        public virtual void EndInit() { if (_initCount > 0 && --_initCount == 0) OnPropertiesChanged(); }

        protected internal void OnPropertiesChanged()
        {
            if (_initCount > 0) return;
            OwnerEdit?.OnPropertiesChanged();
        }

        /// <summary>The text shown for a value: NullText for no value, else its text, as CustomDisplayText may change it.</summary>
        public string GetDisplayText(object editValue)
        {
            var text = editValue == null || editValue is DBNull ? NullText : FormatValue(editValue);
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(editValue, text);
            CustomDisplayText(OwnerEdit ?? (object)this, e);
            return e.DisplayText;
        }

        /// <summary>
        /// Text comes from the current culture alone. In DevExpress, a repository item's
        /// DisplayFormat settings (format type and format string) also shape this text; nothing
        /// here applies them.
        /// </summary>
        protected virtual string FormatValue(object editValue) => Convert.ToString(editValue, CultureInfo.CurrentCulture);

        /// <summary>Turns text typed for this editor into its value.</summary>
        protected internal virtual object ParseText(string text, Type valueType)
            => valueType == null || valueType == typeof(object) || valueType == typeof(string) ? text : DataHelper.Convert(text, valueType);


        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        string _nullValuePrompt; bool _password; char _passwordChar; int _maxLength;

        public event BeforeShowMenuEventHandler BeforeShowMenu;
        public string NullValuePrompt { get => _nullValuePrompt; set { _nullValuePrompt = value; OnPropertiesChanged(); } }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool ShowNullValuePromptWhenFocused { get; set; }
        public bool UseSystemPasswordChar { get => _password; set { _password = value; OnPropertiesChanged(); } }
        public char PasswordChar { get => _passwordChar; set { _passwordChar = value; OnPropertiesChanged(); } }
        public int MaxLength { get => _maxLength; set { _maxLength = value; OnPropertiesChanged(); } }
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public bool UseMaskAsDisplayFormat { get => Mask.UseMaskAsDisplayFormat; set => Mask.UseMaskAsDisplayFormat = value; }
        public bool ValidateOnEnterKey { get; set; }
        public bool UseReadOnlyAppearance { get; set; } = true;

        internal void RaiseBeforeShowMenu(object sender, BeforeShowMenuEventArgs e) => BeforeShowMenu?.Invoke(sender, e);

        /// <summary>Whether text is allowed by the mask; a regular-expression mask must match the whole text.</summary>
        internal bool IsTextAllowed(string text)
        {
            var expression = Mask.MaskType == MaskType.RegEx ? Mask.EditMask : MaskSettings.Get<string>("regex");
            if (string.IsNullOrEmpty(expression) || string.IsNullOrEmpty(text)) return true;
            return System.Text.RegularExpressions.Regex.IsMatch(text, "^(?:" + expression + ")$");
        }

    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles _textEditStyle;
        public RepositoryItemButtonEdit() { Buttons.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public event EventHandler Popup;
        public event ClosedEventHandler Closed;
        internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
        internal void RaiseClosed(object sender, PopupCloseMode mode) => Closed?.Invoke(sender, new ClosedEventArgs(mode));
    }

    /// <summary>A lookup: its value is the ValueMember of a DataSource row, its text that row's DisplayMember.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        object _dataSource; string _displayMember = "", _valueMember = "";
        public object DataSource { get => _dataSource; set { _dataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get => _displayMember; set { _displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get => _valueMember; set { _valueMember = value ?? ""; OnPropertiesChanged(); } }
        public SearchMode SearchMode { get; set; } = SearchMode.AutoComplete;
        public PopupFilterMode PopupFilterMode { get; set; }

        /// <summary>Whether a row's text passes the popup filter for the text typed into the editor.</summary>
        public bool PassesPopupFilter(string rowText, string typed)
        {
            if (string.IsNullOrEmpty(typed)) return true;
            var text = rowText ?? "";
            return PopupFilterMode == PopupFilterMode.StartsWith
                ? text.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase)
                : text.IndexOf(typed, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
        public DefaultBoolean AllowNullInput { get; set; }
        /// <summary>The rows' texts are HTML; as in the grids, the editor shows them without their tags.</summary>
        public DefaultBoolean AllowHtmlDraw { get; set; }

        public System.Collections.IList GetRows() => DataHelper.GetList(DataSource);
        public object GetKeyValue(object row) => DataHelper.GetValue(row, ValueMember);
        public string GetRowText(object row)
        {
            var text = Convert.ToString(DataHelper.GetValue(row, DisplayMember), CultureInfo.CurrentCulture);
            return AllowHtmlDraw == DefaultBoolean.True ? Html.ToPlainText(text) : text;
        }

        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            if (keyValue == null) return null;
            foreach (var row in GetRows()) if (Equals(GetKeyValue(row), keyValue)) return row;
            return null;
        }

        /// <summary>The row whose display text is the text given (case ignored), or null.</summary>
        public object GetDataSourceRowByDisplayText(string text)
        {
            foreach (var row in GetRows()) if (string.Equals(GetRowText(row), text, StringComparison.CurrentCultureIgnoreCase)) return row;
            return null;
        }

        protected override string FormatValue(object editValue)
        {
            var row = GetDataSourceRowByKeyValue(editValue);
            return row != null ? GetRowText(row) : "";
        }

    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public int DropDownRows { get; set; } = 7;

        /// <summary>A row's text in the drop-down list: its visible columns, or its display text.</summary>
        public string GetListText(object row)
        {
            var sb = new StringBuilder();
            foreach (var c in Columns)
                if (c.Visible) sb.Append(sb.Length > 0 ? "    " : "").Append(Convert.ToString(DataHelper.GetValue(row, c.FieldName), CultureInfo.CurrentCulture));
            return sb.Length > 0 ? sb.ToString() : GetRowText(row);
        }
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        GridView _view;
        public GridView View { get => _view ?? (_view = new GridView()); set => _view = value; }
    }

    public class BaseRepositoryItemCheckEdit : RepositoryItem
    {
        string _caption = ""; bool _autoWidth; HorzAlignment _glyphAlignment; CheckStyles _checkStyle;
        public string Caption { get => _caption; set { _caption = value ?? ""; OnPropertiesChanged(); } }
        public bool AutoWidth { get => _autoWidth; set { _autoWidth = value; OnPropertiesChanged(); } }
        public HorzAlignment GlyphAlignment { get => _glyphAlignment; set { _glyphAlignment = value; OnPropertiesChanged(); } }
        public CheckStyles CheckStyle { get => _checkStyle; set { _checkStyle = value; OnPropertiesChanged(); } }
        public bool FullFocusRect { get; set; }
        internal CheckState GetCheckState(object editValue) => editValue is bool b && b ? CheckState.Checked : CheckState.Unchecked;
        internal object GetValue(CheckState state) => state == CheckState.Checked;

        protected override string FormatValue(object editValue) => GetCheckState(editValue).ToString();
    }

    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit { }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        int _minimum, _maximum = 100;
        public int Minimum { get => _minimum; set { _minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => _maximum; set { _maximum = value; OnPropertiesChanged(); } }
        public bool ShowTitle { get; set; }

        /// <summary>The title shown on the bar: the percentage of the range, or the value.</summary>
        protected override string FormatValue(object editValue)
        {
            var value = Convert.ToInt32(editValue, CultureInfo.InvariantCulture);
            return Maximum == Minimum ? "0%" : ((value - Minimum) * 100 / (Maximum - Minimum)).ToString(CultureInfo.CurrentCulture) + "%";
        }
    }

    public class TrackBarLabel
    {
        public TrackBarLabel() { }
        public TrackBarLabel(string label, int value) { Label = label; Value = value; }
        public string Label { get; set; }
        public int Value { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class TrackBarLabelCollection : Collection<TrackBarLabel>
    {
        public void AddRange(TrackBarLabel[] labels) { foreach (var l in labels) Add(l); }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        int _minimum, _maximum = 10, _tick = 1, _large = 5; bool _showLabels;
        public int Minimum { get => _minimum; set { _minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => _maximum; set { _maximum = value; OnPropertiesChanged(); } }
        public int TickFrequency { get => _tick; set { _tick = value; OnPropertiesChanged(); } }
        public int LargeChange { get => _large; set { _large = value; OnPropertiesChanged(); } }
        public bool ShowLabels { get => _showLabels; set { _showLabels = value; OnPropertiesChanged(); } }
        public bool ShowValueToolTip { get; set; }
        public TickStyle TickStyle { get; set; } = TickStyle.BottomRight;
        public TrackBarLabelCollection Labels { get; } = new TrackBarLabelCollection();
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
        public bool AutoSize { get; set; } = true;

        /// <summary>The label at a value, else the value.</summary>
        protected override string FormatValue(object editValue)
        {
            foreach (var l in Labels) if (Equals(l.Value, editValue)) return l.Label;
            return base.FormatValue(editValue);
        }
    }

    /// <summary>A time span typed as text in the form of its "mask" setting (for example "mm:ss").</summary>
    public class RepositoryItemTimeSpanEdit : RepositoryItemButtonEdit
    {
        public TimeSpan MinValue { get; set; } = TimeSpan.MinValue;
        public TimeSpan MaxValue { get; set; } = TimeSpan.MaxValue;

        string Format => MaskSettings.MaskExpression is string mask && mask.Length > 0
            ? System.Text.RegularExpressions.Regex.Replace(mask, @"[^a-zA-Z]", m => "\\" + m.Value) : "c";

        protected override string FormatValue(object editValue)
        {
            if (!(editValue is TimeSpan span)) return base.FormatValue(editValue);
            var text = span.Duration().ToString(Format, CultureInfo.CurrentCulture);
            return span < TimeSpan.Zero ? "-" + text : text;
        }

        internal bool TryParse(string text, out object value)
        {
            try { value = ParseText(text, typeof(TimeSpan)); return true; }
            catch (FormatException) { value = null; return false; }
        }

        protected internal override object ParseText(string text, Type valueType)
        {
            text = (text ?? "").Trim();
            if (text.Length == 0) return null;
            bool negative = text.StartsWith("-") && MaskSettings.Get("allowNegativeValues", false);
            var body = text.TrimStart('-');
            if (!TimeSpan.TryParseExact(body, Format, CultureInfo.CurrentCulture, out var span) && !TimeSpan.TryParse(body, CultureInfo.CurrentCulture, out span))
                throw new FormatException("Not a time span: " + text);
            if (negative) span = span.Negate();
            return span < MinValue ? MinValue : span > MaxValue ? MaxValue : span;
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DateTime MinValue { get; set; } = DateTimePicker.MinimumDateTime;
        public DateTime MaxValue { get; set; } = DateTimePicker.MaximumDateTime;
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        protected override string FormatValue(object editValue)
            => editValue is Color c ? (c.IsNamedColor ? c.Name : $"{c.R}, {c.G}, {c.B}") : base.FormatValue(editValue);
    }
}

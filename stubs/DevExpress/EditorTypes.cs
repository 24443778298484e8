// Stand-in for the commercial DevExpress WinForms suite: the enums, buttons and event arguments of its editors
// (DevExpress.XtraEditors, .XtraEditors.Controls, .XtraEditors.Mask, DevExpress.Data.Mask).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors
{
    public enum DropDownArrowStyle { Default, Hide, Show, SplitButton }
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    public class SplitMovingEventArgs : CancelEventArgs
    {
        public SplitMovingEventArgs(int currentPosition) { CurrentPosition = currentPosition; }
        public int CurrentPosition { get; }
    }
    public delegate void SplitMovingEventHandler(object sender, SplitMovingEventArgs e);

    public class ShowDropDownControlEventArgs : EventArgs { }
    public delegate void ShowDropDownControlEventHandler(object sender, ShowDropDownControlEventArgs e);
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum CheckStyles
    {
        Standard, Radio, UserDefined, Style3D, Glyph, HeaderCheckBox, Excel, UserDefinedExcel, Spin, Selected,
        MultipleSelected, Inactive, Undefined, HeaderButton, UseCaption, Default
    }

    public enum ButtonPredefines { Glyph, Close, Combo, DropDown, Ellipsis, Delete, Search, Clear, Plus, Minus, SpinUp, SpinDown }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }

    public enum SearchMode { OnlyInPopup, AutoComplete, AutoFilter, AutoSearch }

    /// <summary>A button drawn at the right of a button edit; Kind gives its glyph.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        /// <summary>
        /// This stub drops the shortcut, toolTip, superTip and enableImageTransparency arguments.
        /// DevExpress keeps them in the button's Shortcut, ToolTip, SuperTip and
        /// EnableImageTransparency properties.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, SuperToolTip superTip, bool enableImageTransparency)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            ImageLocation = imageLocation; Image = image; Tag = tag;
            if (appearance != null) Appearance.Assign(appearance);
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public ImageLocation ImageLocation { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>The text shown on the button: its caption, else the glyph of its kind.</summary>
        public string DisplayText => !string.IsNullOrEmpty(Caption) ? Caption
            : Kind == ButtonPredefines.Combo || Kind == ButtonPredefines.DropDown ? "\u25BE"
            : Kind == ButtonPredefines.Ellipsis ? "\u2026" : Kind == ButtonPredefines.Close || Kind == ButtonPredefines.Delete || Kind == ButtonPredefines.Clear ? "\u00D7"
            : Kind == ButtonPredefines.Plus || Kind == ButtonPredefines.SpinUp ? "+" : Kind == ButtonPredefines.Minus || Kind == ButtonPredefines.SpinDown ? "-"
            : Kind == ButtonPredefines.Search ? "\u2315" : "";
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Items.Add(b); OnChanged(); }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); OnChanged(); }
        void OnChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class BeforeShowMenuEventArgs : EventArgs
    {
        public BeforeShowMenuEventArgs(DXPopupMenu menu) { Menu = menu; }
        public DXPopupMenu Menu { get; }
    }
    public delegate void BeforeShowMenuEventHandler(object sender, BeforeShowMenuEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>A column of a lookup's drop-down list.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 20;
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { foreach (var c in columns) Add(c); }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, TimeSpan, Custom }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public AutoCompleteType AutoComplete { get; set; }
        public bool ShowPlaceHolders { get; set; } = true;
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    /// <summary>Named mask settings; MaskExpression is the "mask" setting.</summary>
    public class MaskSettings
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void Set(string name, object value) => _values[name] = value;
        public T Get<T>(string name, T fallback = default) => _values.TryGetValue(name, out var v) && v is T t ? t : fallback;
        public string MaskExpression { get => Get<string>("mask"); set => Set("mask", value); }
    }
}

namespace DevExpress.Data.Mask
{
    public enum TimeSpanMaskInputMode { Numeric, String }
}

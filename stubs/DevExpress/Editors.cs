// Stand-in for the commercial DevExpress WinForms suite (DevExpress.XtraEditors): value editors on plain
// WinForms controls. EditValue is the edited value; typing or clicking changes it and raises EditValueChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    [DefaultBindingProperty("EditValue")]
    public abstract class BaseEdit : Control
    {
        readonly RepositoryItem _properties;
        object _editValue;
        int _updating;
        PictureBox _errorIcon;
        ToolTip _errorToolTip;
        string _errorText;

        protected BaseEdit()
        {
            _properties = CreateRepositoryItem();
            _properties.OwnerEdit = this;
        }

        protected abstract RepositoryItem CreateRepositoryItem();
        public RepositoryItem Properties => _properties;

        public event EventHandler EditValueChanged;
        public object OldEditValue { get; private set; }

        [Bindable(true)]
        public virtual object EditValue { get => _editValue; set => ChangeEditValue(value, true); }

        /// <summary>Sets the value; typing passes refreshDisplay false so the text typed stays as it is.</summary>
        protected void ChangeEditValue(object value, bool refreshDisplay)
        {
            if (Equals(_editValue, value)) return;
            OldEditValue = _editValue;
            _editValue = value;
            if (refreshDisplay) RefreshDisplay();
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            // The shown text follows the value, so a binding on Text hears of it as well.
            OnTextChanged(EventArgs.Empty);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected bool IsUpdatingDisplay => _updating > 0;
        protected void RefreshDisplay() => Showing(UpdateDisplay);
        /// <summary>Runs a change of the inner control that is not the user's input.</summary>
        protected void Showing(Action show) { _updating++; try { show(); } finally { _updating--; } }
        /// <summary>Shows EditValue in the inner control.</summary>
        protected abstract void UpdateDisplay();

        protected internal virtual void OnPropertiesChanged()
        {
            Properties.Appearance.ApplyTo(this);
            foreach (Control c in Controls) Properties.Appearance.ApplyTo(c);
            RefreshDisplay();
        }

        [Bindable(false)]
        public override string Text { get => Properties.GetDisplayText(EditValue); set => EditValue = value; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }

        /// <summary>An error shown by an error icon at the right end of the editor, the text as its tooltip.</summary>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                if (_errorIcon == null && string.IsNullOrEmpty(value)) return;
                if (_errorIcon == null)
                {
                    // An error provider would draw the icon beside the editor, where a layout or the dialog's edge hides it.
                    using (var provider = new ErrorProvider()) _errorIcon = new PictureBox { Dock = DockStyle.Right, Image = provider.Icon.ToBitmap(), SizeMode = PictureBoxSizeMode.CenterImage };
                    _errorIcon.Width = _errorIcon.Image.Width + 2;
                    _errorToolTip = new ToolTip { ShowAlways = true }; // Mono shows a tooltip of a window that is not active only with ShowAlways.
                    Controls.Add(_errorIcon);
                }
                _errorToolTip.SetToolTip(_errorIcon, value ?? "");
                _errorIcon.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>Runs the Validating and Validated events as leaving the editor would.</summary>
        public virtual bool DoValidate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            if (!e.Cancel) OnValidated(EventArgs.Empty);
            return !e.Cancel;
        }

        protected override void OnCreateControl() { base.OnCreateControl(); OnPropertiesChanged(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _errorToolTip?.Dispose(); _properties.Dispose(); }
            base.Dispose(disposing);
        }
    }

    /// <summary>A text box; its value is the typed text, or the text converted to the type of the value it holds.</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };
        readonly Label _prompt = new Label { Dock = DockStyle.Fill, ForeColor = SystemColors.GrayText, Visible = false, AutoSize = false };

        public TextEdit()
        {
            Box.TextChanged += (s, e) => { if (!IsUpdatingDisplay) OnEditorTextChanged(); UpdatePrompt(); };
            Box.Enter += (s, e) => { if (EditValue == null) RefreshDisplay(); UpdatePrompt(); };
            Box.Leave += (s, e) => { OnEditorLeave(); if (EditValue == null) RefreshDisplay(); UpdatePrompt(); };
            Box.KeyDown += (s, e) => OnEditorKeyDown(e);
            Box.ContextMenuStrip = new ContextMenuStrip();
            Box.ContextMenuStrip.Opening += (s, e) => { e.Cancel = true; ShowMenu(Box.PointToClient(Cursor.Position)); };
            _prompt.Click += (s, e) => Box.Focus();
            Box.Controls.Add(_prompt);
            Controls.Add(Box);
            Size = new Size(100, 20);
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        public TextBox MaskBox => Box;

        protected virtual void OnEditorTextChanged()
        {
            if (!Properties.IsTextAllowed(Box.Text)) { int caret = Math.Max(0, Box.SelectionStart - 1); RefreshDisplay(); Box.SelectionStart = caret; return; }
            // An emptied box hands on its empty text: the binding takes it as null for a nullable
            // number, and a plain number keeps its value.
            object value;
            try { value = Box.TextLength == 0 ? Box.Text : Properties.ParseText(Box.Text, EditValue?.GetType()); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is NotSupportedException || ex is ArgumentException) { return; }
            ChangeEditValue(value, false);
        }

        protected virtual void OnEditorLeave() => RefreshDisplay();

        protected virtual void OnEditorKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && Properties.ValidateOnEnterKey) DoValidate();
        }

        /// <summary>The same text is not set again: that would move the caret of the text being typed.</summary>
        protected override void UpdateDisplay()
        {
            var text = EditValue == null && Box.Focused ? "" : Properties.GetDisplayText(EditValue);
            if (Box.Text != text) Box.Text = text;
        }

        /// <summary>Shows a text without taking it as typed.</summary>
        protected void ShowText(string text) => Showing(() => Box.Text = text);

        protected internal override void OnPropertiesChanged()
        {
            var p = Properties;
            Box.ReadOnly = p.ReadOnly;
            Box.BorderStyle = p.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            Box.UseSystemPasswordChar = p.UseSystemPasswordChar;
            Box.PasswordChar = p.PasswordChar;
            Box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            if (!p.Appearance.Options.UseBackColor) Box.BackColor = p.ReadOnly && p.UseReadOnlyAppearance ? SystemColors.Control : SystemColors.Window;
            base.OnPropertiesChanged();
            _prompt.Text = p.NullValuePrompt ?? "";
            _prompt.Font = Box.Font;
            UpdatePrompt();
            if (p.AutoHeight && !Box.Multiline) Height = PreferredEditHeight;
        }

        void UpdatePrompt()
        {
            var p = Properties;
            _prompt.Visible = !string.IsNullOrEmpty(p.NullValuePrompt) && Box.TextLength == 0
                && (EditValue == null || p.NullValuePromptShowForEmptyValue || Equals(EditValue, ""))
                && (!Box.Focused || p.ShowNullValuePromptWhenFocused);
        }

        int PreferredEditHeight => Box.PreferredHeight;

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (Properties != null && Properties.AutoHeight && !Box.Multiline) height = PreferredEditHeight;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Box.Focus(); }

        public void Select(int start, int length) => Box.Select(start, length);

        /// <summary>The editor's context menu: the text commands, plus what BeforeShowMenu handlers add.</summary>
        protected void ShowMenu(Point location)
        {
            // The menu offers only Cut, Copy, Paste and Select All. DevExpress's text editor menu
            // also has Undo and Delete commands.
            var menu = new DXPopupMenu();
            bool canEdit = !Properties.ReadOnly;
            menu.Items.Add(new DXMenuItem("Cut", (s, e) => Box.Cut()) { Enabled = canEdit && Box.SelectionLength > 0 });
            menu.Items.Add(new DXMenuItem("Copy", (s, e) => Box.Copy()) { Enabled = Box.SelectionLength > 0 });
            menu.Items.Add(new DXMenuItem("Paste", (s, e) => Box.Paste()) { Enabled = canEdit && Clipboard.ContainsText() });
            menu.Items.Add(new DXMenuItem("Select All", (s, e) => Box.SelectAll()) { BeginGroup = true, Enabled = Box.TextLength > 0 });
            Properties.RaiseBeforeShowMenu(this, new BeforeShowMenuEventArgs(menu));
            menu.CloseUp += (s, e) => menu.Dispose();
            menu.ShowPopup(Box, location);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Box.Multiline = true; Box.AcceptsReturn = true; Box.ScrollBars = ScrollBars.Vertical; Size = new Size(100, 96); }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
    }

    /// <summary>A text edit with buttons at its side.</summary>
    public abstract class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel _right = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
        readonly FlowLayoutPanel _left = new FlowLayoutPanel { Dock = DockStyle.Left, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(_right);
            Controls.Add(_left);
            Box.BringToFront();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        /// <summary>The button shown when the collection is empty: a drop-down button, or a spin button.</summary>
        protected abstract EditorButton DefaultButton { get; }

        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor) Box.ReadOnly = true;
            _right.Controls.Clear();
            _left.Controls.Clear();
            var buttons = Properties.Buttons.Count > 0 ? (System.Collections.Generic.IEnumerable<EditorButton>)Properties.Buttons : new[] { DefaultButton };
            foreach (var b in buttons)
            {
                if (!b.Visible) continue;
                // A label, as Mono's button draws no text in a button as low as the editor; a click focuses the
                // editor as a button does, so the value it picks is validated when the editor is left.
                var button = new Label
                {
                    Text = b.Image == null ? b.DisplayText : "", Image = b.Image, Enabled = b.Enabled && !Properties.ReadOnly,
                    TextAlign = ContentAlignment.MiddleCenter, Margin = Padding.Empty, Tag = b,
                    Size = new Size(b.Width > 0 ? b.Width : Math.Max(18, Height), Math.Max(18, Height)),
                };
                button.Click += (s, e) => { Focus(); OnEditorButtonClick((EditorButton)((Label)s).Tag); };
                (b.IsLeft ? _left : _right).Controls.Add(button);
            }
        }

        /// <summary>Runs a button: popup editors open their popup, spin buttons step the value.</summary>
        protected abstract void OnEditorButtonClick(EditorButton button);
    }

    /// <summary>A button edit whose drop-down button opens a popup window under it.</summary>
    public abstract class PopupBaseEdit : ButtonEdit, IPopupControl
    {
        PopupBaseForm _popup;
        protected PopupBaseEdit()
        {
            Box.MouseDown += (s, e) => { if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor && !IsPopupOpen) ShowPopup(); };
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        public event EventHandler Popup;
        public event ClosedEventHandler Closed;
        public bool IsPopupOpen => _popup != null && _popup.Visible;
        Form IPopupControl.PopupWindow => _popup;
        protected override EditorButton DefaultButton => new EditorButton(ButtonPredefines.Combo);

        protected abstract PopupBaseForm CreatePopupForm();
        /// <summary>Takes the value chosen in the popup window.</summary>
        protected abstract void AcceptPopupValue(PopupBaseForm form);

        public virtual void ShowPopup()
        {
            if (IsPopupOpen || Properties.ReadOnly) return;
            _popup = CreatePopupForm();
            _popup.StartPosition = FormStartPosition.Manual;
            _popup.Location = PointToScreen(new Point(0, Height));
            _popup.Size = new Size(Math.Max(Width, 150), 200);
            _popup.Deactivate += (s, e) => BeginInvoke((Action)(() => { if (ReferenceEquals(_popup, s)) ClosePopup(PopupCloseMode.Cancel); }));
            _popup.Show(FindForm());
            Properties.RaisePopup(this);
            Popup?.Invoke(this, EventArgs.Empty);
        }

        public void ClosePopup() => ClosePopup(PopupCloseMode.Normal);
        public void CancelPopup() => ClosePopup(PopupCloseMode.Cancel);

        protected internal void ClosePopup(PopupCloseMode mode)
        {
            var popup = _popup;
            if (popup == null) return;
            _popup = null;
            if (mode != PopupCloseMode.Cancel) AcceptPopupValue(popup);
            popup.Close();
            popup.Dispose();
            Properties.RaiseClosed(this, mode);
            Closed?.Invoke(this, new ClosedEventArgs(mode));
        }

        protected override void OnEditorButtonClick(EditorButton button)
        {
            if (IsPopupOpen) ClosePopup(PopupCloseMode.ButtonClick); else ShowPopup();
        }

        protected override void OnEditorKeyDown(KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.Down || e.KeyCode == Keys.F4) { ShowPopup(); e.Handled = true; }
            else base.OnEditorKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) ClosePopup(PopupCloseMode.Immediate);
            base.Dispose(disposing);
        }
    }

    /// <summary>Typed text selects the row of that display text when the editor is left or Enter is pressed.</summary>
    public abstract class LookUpEditBase : PopupBaseEdit
    {
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)base.Properties;
        public object GetSelectedDataRow() => Properties.GetDataSourceRowByKeyValue(EditValue);

        /// <summary>The text typed since the value was shown, which filters the popup's rows.</summary>
        public string PopupFilterText => Box.Text == Properties.GetDisplayText(EditValue) ? "" : Box.Text;

        bool _deleting;

        /// <summary>Typing does not change the value until it is committed; with SearchMode.AutoComplete the
        /// first row whose text starts with the typed text completes it, the added part selected.</summary>
        protected override void OnEditorTextChanged()
        {
            var typed = Box.Text;
            if (Properties.SearchMode != SearchMode.AutoComplete || _deleting || typed.Length == 0 || Box.SelectionStart != typed.Length) return;
            foreach (var row in Properties.GetRows())
            {
                var text = Properties.GetRowText(row);
                if (text.Length <= typed.Length || !text.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase)) continue;
                ShowText(typed + text.Substring(typed.Length));
                Box.Select(typed.Length, text.Length - typed.Length);
                return;
            }
        }

        protected override void OnEditorLeave() { if (!IsPopupOpen) CommitText(); }
        protected override void OnEditorKeyDown(KeyEventArgs e)
        {
            _deleting = e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete;
            if (e.KeyCode == Keys.Enter) CommitText();
            base.OnEditorKeyDown(e);
        }

        void CommitText()
        {
            var text = Box.Text;
            if (text == Properties.GetDisplayText(EditValue)) return;
            if (text.Length == 0 && Properties.AllowNullInput != DefaultBoolean.False) { EditValue = null; return; }
            var row = Properties.GetDataSourceRowByDisplayText(text);
            if (row != null) EditValue = Properties.GetKeyValue(row); else RefreshDisplay();
        }

        /// <summary>Selects a row of the data source.</summary>
        protected internal void SelectRow(object row) { if (row != null) EditValue = Properties.GetKeyValue(row); }
    }

    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
        protected override PopupBaseForm CreatePopupForm() => new PopupLookUpEditForm(this);
        protected override void AcceptPopupValue(PopupBaseForm form) => SelectRow(((PopupLookUpEditForm)form).SelectedRow);
    }

    public class GridLookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
        protected override PopupBaseForm CreatePopupForm() => new PopupGridLookUpEditForm(this);
        protected override void AcceptPopupValue(PopupBaseForm form) => SelectRow(Properties.View.GetFocusedRow());
    }

    public class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
        /// <summary>
        /// The popup is a bare MonthCalendar limited to MinValue..MaxValue, with no Today or Clear
        /// buttons. DevExpress's date popup shows those buttons by default.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            var form = new PopupBaseForm(this);
            var calendar = new MonthCalendar { MaxSelectionCount = 1, MinDate = Properties.MinValue, MaxDate = Properties.MaxValue };
            if (EditValue is DateTime d && d >= calendar.MinDate && d <= calendar.MaxDate) calendar.SetDate(d);
            calendar.DateSelected += (s, e) => ClosePopup();
            form.Controls.Add(calendar);
            form.Tag = calendar;
            return form;
        }
        protected override void AcceptPopupValue(PopupBaseForm form)
        {
            var picked = ((MonthCalendar)form.Tag).SelectionStart.Date;
            EditValue = EditValue is DateTime d ? picked + d.TimeOfDay : picked;
        }
        protected override void OnEditorTextChanged()
        {
            if (DateTime.TryParse(Box.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) ChangeEditValue(d, false);
            else if (Box.TextLength == 0) ChangeEditValue(null, false);
        }
    }

    /// <summary>A colour: typed as a name or "R, G, B", or picked from the swatches of the popup.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        static readonly Color[] Palette =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.White, Color.Maroon, Color.Red, Color.Orange,
            Color.Yellow, Color.Olive, Color.Lime, Color.Green, Color.Teal, Color.Cyan, Color.Blue, Color.Navy, Color.Purple, Color.Magenta,
        };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorEdit();
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
        public Color Color { get => EditValue is Color c ? c : EditValue is int i ? Color.FromArgb(i) : Color.Empty; set => EditValue = value; }

        /// <summary>
        /// The popup offers only the 18 fixed Palette swatches. DevExpress's colour popup instead
        /// has Custom, Web and System tabs of colours.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            var form = new PopupBaseForm(this);
            var swatches = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (var color in Palette)
            {
                var swatch = new Button { BackColor = color, FlatStyle = FlatStyle.Flat, Size = new Size(20, 20), Margin = new Padding(1) };
                swatch.Click += (s, e) => { form.Tag = color; ClosePopup(); };
                swatches.Controls.Add(swatch);
            }
            form.Controls.Add(swatches);
            return form;
        }

        protected override void AcceptPopupValue(PopupBaseForm form) { if (form.Tag is Color color) Color = color; }

        protected override void OnEditorTextChanged()
        {
            var parts = Box.Text.Split(',');
            if (parts.Length == 3 && int.TryParse(parts[0], out int r) && int.TryParse(parts[1], out int g) && int.TryParse(parts[2], out int b) && r is >= 0 and <= 255 && g is >= 0 and <= 255 && b is >= 0 and <= 255)
                ChangeEditValue(Color.FromArgb(r, g, b), false);
            else if (Color.FromName(Box.Text.Trim()) is var named && named.IsKnownColor)
                ChangeEditValue(named, false);
        }
    }

    public class TimeSpanEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTimeSpanEdit();
        public new RepositoryItemTimeSpanEdit Properties => (RepositoryItemTimeSpanEdit)base.Properties;
        public TimeSpan TimeSpan { get => EditValue is TimeSpan t ? t : TimeSpan.Zero; set => EditValue = value; }
        protected override EditorButton DefaultButton => new EditorButton(ButtonPredefines.SpinUp);
        protected override void OnEditorButtonClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.Plus) EditValue = Clamp(TimeSpan + TimeSpan.FromSeconds(1));
            else if (button.Kind == ButtonPredefines.SpinDown || button.Kind == ButtonPredefines.Minus) EditValue = Clamp(TimeSpan - TimeSpan.FromSeconds(1));
        }
        TimeSpan Clamp(TimeSpan t) => t < Properties.MinValue ? Properties.MinValue : t > Properties.MaxValue ? Properties.MaxValue : t;
        protected override void OnEditorTextChanged()
        {
            // A time still being typed keeps the last value.
            if (Properties.TryParse(Box.Text, out var value)) ChangeEditValue(value, false);
        }
    }

    /// <summary>A check box; its value is true or false.</summary>
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox _box = new CheckBox { Dock = DockStyle.Fill, AutoSize = false };

        public CheckEdit()
        {
            base.EditValue = false;
            _box.CheckStateChanged += (s, e) => { if (!IsUpdatingDisplay) ChangeEditValue(Properties.GetValue(_box.CheckState), false); };
            Controls.Add(_box);
            Size = new Size(75, 20);
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public CheckState CheckState { get => Properties.GetCheckState(EditValue); set => EditValue = Properties.GetValue(value); }
        public bool Checked { get => CheckState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void UpdateDisplay() => _box.CheckState = CheckState;

        protected internal override void OnPropertiesChanged()
        {
            var p = Properties;
            _box.Text = p.Caption;
            _box.AutoCheck = !p.ReadOnly;
            _box.CheckAlign = p.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight
                : p.GlyphAlignment == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            base.OnPropertiesChanged();
            if (p.AutoWidth) Width = _box.PreferredSize.Width;
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _box.Focus(); }
    }

    /// <summary>A bar filled to EditValue within Properties.Minimum..Maximum, with the percentage as title.</summary>
    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            base.EditValue = 0;
            Size = new Size(100, 18);
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        public int Position
        {
            get => EditValue == null ? Properties.Minimum : Convert.ToInt32(EditValue, CultureInfo.InvariantCulture);
            set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value));
        }
        protected override void UpdateDisplay() => Invalidate();

        protected override void OnPaint(PaintEventArgs e)
        {
            var p = Properties;
            var r = ClientRectangle;
            e.Graphics.Clear(BackColor);
            int range = Math.Max(1, p.Maximum - p.Minimum);
            int filled = (int)((long)(Position - p.Minimum) * r.Width / range);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, 0, filled, r.Height);
            ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            if (p.ShowTitle)
                TextRenderer.DrawText(e.Graphics, p.GetDisplayText(Position), p.Appearance.Font ?? Font, r, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A track bar whose value is EditValue; labels are drawn under their values.</summary>
    public class TrackBarControl : BaseEdit, System.ComponentModel.ISupportInitialize
    {
        readonly TrackBar _bar = new TrackBar { Dock = DockStyle.Top };
        readonly ToolTip _valueTip = new ToolTip();

        public TrackBarControl()
        {
            base.EditValue = 0;
            _bar.ValueChanged += (s, e) => { if (!IsUpdatingDisplay) ChangeEditValue(_bar.Value, false); };
            _bar.Scroll += (s, e) => { if (Properties.ShowValueToolTip) _valueTip.Show(Properties.GetDisplayText(_bar.Value), _bar, _bar.Width / 2, -20, 1000); };
            Controls.Add(_bar);
            Size = new Size(150, 45);
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTrackBar();
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
        // Designer code brackets the control's setup with BeginInit/EndInit, as it does its properties'.
        public void BeginInit() => Properties.BeginInit();
        public void EndInit() => Properties.EndInit();
        public int Value { get => _bar.Value; set => EditValue = value; }

        protected override void Dispose(bool disposing) { if (disposing) _valueTip.Dispose(); base.Dispose(disposing); }

        protected override void UpdateDisplay()
        {
            var v = EditValue == null ? Properties.Minimum : Convert.ToInt32(EditValue, CultureInfo.InvariantCulture);
            _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, v));
        }

        protected internal override void OnPropertiesChanged()
        {
            var p = Properties;
            _bar.Minimum = p.Minimum;
            _bar.Maximum = Math.Max(p.Minimum, p.Maximum);
            _bar.TickFrequency = Math.Max(1, p.TickFrequency);
            _bar.LargeChange = p.LargeChange;
            _bar.TickStyle = p.TickStyle;
            _bar.Enabled = !p.ReadOnly;
            base.OnPropertiesChanged();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var p = Properties;
            if (!p.ShowLabels || p.Maximum <= p.Minimum) return;
            int left = 13, width = Math.Max(1, _bar.Width - 2 * left);
            foreach (var label in p.Labels)
            {
                if (!label.Visible) continue;
                int x = left + (int)((long)(label.Value - p.Minimum) * width / (p.Maximum - p.Minimum));
                var size = TextRenderer.MeasureText(label.Label ?? "", p.LabelAppearance.Font ?? Font);
                TextRenderer.DrawText(e.Graphics, label.Label, p.LabelAppearance.Font ?? Font, new Point(x - size.Width / 2, _bar.Bottom),
                    p.LabelAppearance.Options.UseForeColor ? p.LabelAppearance.ForeColor : ForeColor);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The borderless window a popup editor opens under itself; Escape cancels it.</summary>
    public class PopupBaseForm : Form
    {
        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            KeyPreview = true;
            TopMost = true;
        }
        public PopupBaseEdit OwnerEdit { get; }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) OwnerEdit.CancelPopup();
            else if (e.KeyCode == Keys.Enter) OwnerEdit.ClosePopup();
            base.OnKeyDown(e);
        }
    }

    /// <summary>Lists the lookup's rows; a click chooses one.</summary>
    public class PopupLookUpEditForm : PopupBaseForm
    {
        readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        public PopupLookUpEditForm(LookUpEdit ownerEdit) : base(ownerEdit)
        {
            var p = ownerEdit.Properties;
            foreach (var row in p.GetRows())
                if (p.PassesPopupFilter(p.GetListText(row), ownerEdit.PopupFilterText)) _list.Items.Add(new Entry(row, p.GetListText(row)));
            var selected = ownerEdit.GetSelectedDataRow();
            for (int i = 0; i < _list.Items.Count; i++) if (ReferenceEquals(((Entry)_list.Items[i]).Row, selected)) _list.SelectedIndex = i;
            _list.MouseClick += (s, e) => { if (_list.IndexFromPoint(e.Location) >= 0) ownerEdit.ClosePopup(); };
            Controls.Add(_list);
        }
        public object SelectedRow => (_list.SelectedItem as Entry)?.Row;
        sealed class Entry
        {
            public Entry(object row, string text) { Row = row; Text = text; }
            public object Row { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }
    }

    /// <summary>Shows the grid lookup's View over its data source; a double click chooses the focused row.</summary>
    public class PopupGridLookUpEditForm : PopupBaseForm
    {
        public PopupGridLookUpEditForm(GridLookUpEdit ownerEdit) : base(ownerEdit)
        {
            var p = ownerEdit.Properties;
            Grid = new XtraGrid.GridControl { Dock = DockStyle.Fill, MainView = p.View };
            Grid.DataSource = p.DataSource;
            p.View.ApplyFindFilter(ownerEdit.PopupFilterText);
            p.View.DoubleClick += ViewDoubleClick;
            Controls.Add(Grid);
        }
        public XtraGrid.GridControl Grid { get; }

        /// <summary>The shown grid selects its first row; the editor's row is focused after that.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var edit = (GridLookUpEdit)OwnerEdit;
            var selected = edit.GetSelectedDataRow();
            if (selected != null) edit.Properties.View.FocusedRowHandle = edit.Properties.View.GetRowHandle(DataHelperIndex(edit.Properties, selected));
        }

        static int DataHelperIndex(RepositoryItemGridLookUpEdit p, object row) => p.GetRows().IndexOf(row);
        void ViewDoubleClick(object sender, EventArgs e) => OwnerEdit.ClosePopup();
        protected override void Dispose(bool disposing)
        {
            if (disposing) { ((GridLookUpEdit)OwnerEdit).Properties.View.DoubleClick -= ViewDoubleClick; Grid.MainView = null; }
            base.Dispose(disposing);
        }
    }
}

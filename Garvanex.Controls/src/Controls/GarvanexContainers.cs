/*
 * Provides the container and list controls of the library, plus two composite editors for search
 * text and prefixed URLs. Most classes create GarvanexControlProperties for themselves in the
 * constructor and expose it so the designer serializes its content. The panel can size itself from
 * its visible children and can paint its background image at an offset. The scrolling classes
 * place content in an auto-sized inner panel or scroll a focused child into view. The search box
 * turns typing into a delayed, de-duplicated SearchTextChanged event, and the URL editor hands
 * absolute URLs to a caller-supplied resolver before it reports the change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.Controls
{
    public class GarvanexLabel : LabelControl, IGarvanexControl
    {
        public GarvanexLabel()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }

    /// <summary>
    /// A panel whose content image (background) can be shifted; it may report the preferred size of its
    /// content instead of its own.
    /// </summary>
    public class GarvanexPanel : PanelControl, IGarvanexControl, ISupportInitialize
    {
        private Point _contentImageOffset;

        public GarvanexPanel()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        /// <summary>
        /// Holds back layout while the designer code sets the panel up.
        /// </summary>
        public void BeginInit()
        {
            // Layout stays suspended until EndInit, so BeginInit and EndInit must be called in
            // pairs.
            SuspendLayout();
        }

        public void EndInit()
        {
            // Passing true runs the layout that was held back during initialization.
            ResumeLayout(true);
        }

        public Point ContentImageOffset
        {
            get => _contentImageOffset;
            // Invalidate repaints the panel, so OnPaintBackground draws the image at the new
            // offset.
            set { _contentImageOffset = value; Invalidate(); }
        }

        /// <summary>
        /// Computes the preferred size from the visible children (their bounds plus padding).
        /// </summary>
        public bool OverrideGetPreferredSize { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // When the flag is off, the normal PanelControl sizing is used.
            if (!OverrideGetPreferredSize)
                return base.GetPreferredSize(proposedSize);

            var visible = Controls.Cast<Control>().Where(c => c.Visible).ToList();
            // With no visible children, the size is just the padding; for example, a padding of 4
            // on every side gives 8 by 8.
            if (visible.Count == 0)
                return new Size(Padding.Horizontal, Padding.Vertical);

            // Children docked Fill, Top or Bottom count with their own preferred width plus
            // horizontal margins; other children count with their right edge plus right margin.
            // The widest of these wins.
            var right = visible.Max(c => c.Dock == DockStyle.Fill || c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom ? c.GetPreferredSize(proposedSize).Width + c.Margin.Horizontal : c.Right + c.Margin.Right);
            // Heights of Fill, Top and Bottom children are added up, because they stack. The
            // lowest bottom edge of the undocked children is added to that. Left- and right-docked
            // children add no height. Example: a Top child with preferred height 20 and margins of
            // 3 gives 26, and an undocked child whose bottom is 50 with a bottom margin of 3 gives
            // 53, so bottom is 79.
            var bottom = visible.Sum(c => c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom || c.Dock == DockStyle.Fill ? c.GetPreferredSize(proposedSize).Height + c.Margin.Vertical : 0)
                         + visible.Where(c => c.Dock == DockStyle.None).Select(c => c.Bottom + c.Margin.Bottom).DefaultIfEmpty(0).Max();
            return new Size(right + Padding.Horizontal, bottom + Padding.Vertical);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Without an image or an offset, the base class paints the background as usual.
            if (BackgroundImage == null || ContentImageOffset == Point.Empty)
            {
                base.OnPaintBackground(e);
                return;
            }

            // The back colour is filled first, so the area the shifted image leaves uncovered is
            // not left unpainted.
            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);

            // The image is drawn once at the offset and at its own size, so BackgroundImageLayout
            // has no effect on this path.
            e.Graphics.DrawImage(BackgroundImage, ContentImageOffset.X, ContentImageOffset.Y, BackgroundImage.Width, BackgroundImage.Height);
        }
    }

    /// <summary>
    /// A scrolling area with an inner <see cref="Panel"/> that grows with its content; <see cref="Control"/>
    /// puts one control into it, docked by <see cref="ControlDockStyle"/>.
    /// </summary>
    public class GarvanexScrollableControl : XtraScrollableControl, IGarvanexControl
    {
        private Control _control;
        private DockStyle _controlDockStyle = DockStyle.Top;

        public GarvanexScrollableControl()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            // Without this style, setting a transparent BackColor on the control would not be
            // accepted.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoScroll = true;
            // The inner panel is docked to the top and grows and shrinks with its content, so its
            // height follows the hosted control. AutoScroll on this control then scrolls over it
            // when it is taller than the view.
            Panel = new Panel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Name = "Panel" };
            Controls.Add(Panel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel Panel { get; }

        public DockStyle ControlDockStyle
        {
            get => _controlDockStyle;
            set
            {
                // The stored style is also used for any control set later.
                _controlDockStyle = value;
                if (_control != null)
                    _control.Dock = value;
            }
        }

        /// <summary>
        /// The one control shown in the panel; setting another replaces it.
        /// </summary>
        public Control Control
        {
            get => _control;
            set
            {
                // Setting the control that is already hosted does nothing, so it is not removed
                // and added again.
                if (ReferenceEquals(_control, value))
                    return;

                // The previous control is only taken out of the panel; this setter does not
                // dispose it.
                if (_control != null)
                    Panel.Controls.Remove(_control);

                _control = value;

                if (_control != null)
                {
                    // The dock style is applied before the control is added, so it is laid out
                    // with the configured style from the start.
                    _control.Dock = ControlDockStyle;
                    Panel.Controls.Add(_control);
                }
            }
        }
    }

    public class GarvanexXtraScrollableControl : XtraScrollableControl
    {
        /// <summary>
        /// Scrolls the focused child into view whenever it gets focus.
        /// </summary>
        public bool AlwaysScrollActiveControlIntoView { get; set; } = true;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Only controls added directly to this control get the Enter handler.
            e.Control.Enter += OnChildEnter;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // The handler is detached on removal, so a removed child that gets focus later does
            // not scroll this control.
            e.Control.Enter -= OnChildEnter;
            base.OnControlRemoved(e);
        }

        private void OnChildEnter(object sender, EventArgs e)
        {
            if (AlwaysScrollActiveControlIntoView && sender is Control control)
                ScrollControlIntoView(control);
        }
    }

    public class GarvanexXtraUserControl : XtraUserControl
    {
    }

    public class GarvanexSplitContainer : SplitContainerControl
    {
    }

    public class GarvanexSplitterControl : SplitterControl
    {
    }

    public class GarvanexListBox : ListBoxControl, IGarvanexControl
    {
        public GarvanexListBox()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }
    }

    public class SearchTextChangedEventArgs : EventArgs
    {
        public SearchTextChangedEventArgs(string searchString)
        {
            SearchString = searchString;
        }

        public string SearchString { get; }
    }

    /// <summary>
    /// A search box: raises <see cref="SearchTextChanged"/> shortly after the user stops typing.
    /// </summary>
    public class GarvanexSearchControl : Garvanex.Controls.Editors.CustomIconTextEdit.CustomIconTextEditControl, IGarvanexControl
    {
        /// <summary>
        /// This 300 ms timer is the pause after the last edit before SearchTextChanged is raised.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 300 };
        /// <summary>
        /// Holds the text last reported, so the same text is not raised twice; it starts empty.
        /// </summary>
        private string _raisedText = string.Empty;

        public GarvanexSearchControl()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            Properties.Image = ImageSearch;
            _timer.Tick += (s, e) => RaiseSearchTextChanged();
            EditValueChanged += (s, e) =>
            {
                // Stopping and then starting restarts the interval on every change, so only a
                // pause of 300 ms in typing lets the timer tick.
                _timer.Stop();
                _timer.Start();
            };
        }

        public event EventHandler<SearchTextChangedEventArgs> SearchTextChanged;

        /// <summary>
        /// The magnifier icon.
        /// </summary>
        public Image ImageSearch => UiGlobals.ImageStore16.GetImage(ImageType.SearchCategory);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public string SearchText
        {
            // A null or non-string edit value reads as an empty string.
            get => EditValue as string ?? string.Empty;
            set
            {
                EditValue = value;
                // Setting the text in code raises the event at once instead of waiting for the
                // timer. The setter also triggers EditValueChanged, which starts the timer; its
                // later tick then finds the text already raised and does nothing.
                RaiseSearchTextChanged();
            }
        }

        private void RaiseSearchTextChanged()
        {
            // Stopped first, so a single pause produces one tick. This also covers calls from the
            // SearchText setter.
            _timer.Stop();
            var text = SearchText;
            // Example: typing "ab", deleting the "b" and typing it again within the pause raises
            // nothing, because the text still equals the last raised "ab".
            if (text == _raisedText)
                return;

            _raisedText = text;
            SearchTextChanged?.Invoke(this, new SearchTextChangedEventArgs(text));
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is only disposed when disposing is true.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// URL editor whose start (<see cref="SharedPrefix"/>) is fixed and shown in front of the edited rest
    /// (<see cref="EditorText"/>). An absolute URL typed in is handed to <see cref="AbsoluteUrlResolver"/>,
    /// which returns the rest to keep, or null to reject it (<see cref="AbsoluteUrlRejected"/>).
    /// </summary>
    public class GarvanexSharedPrefixUrlTextEdit : UserControl, IGarvanexControl
    {
        private readonly Label _prefix = new Label { Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.GrayText };
        private readonly GarvanexTextEdit _edit = new GarvanexTextEdit { Dock = DockStyle.Fill };
        /// <summary>
        /// Set while the resolver's result is written back, so the EditValueChanged that this write
        /// raises is ignored.
        /// </summary>
        private bool _resolving;

        public GarvanexSharedPrefixUrlTextEdit()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            // The Fill editor is added before the left-docked label. Docking handles the
            // last-added control first, so the label takes its strip on the left and the editor
            // fills the rest.
            Controls.Add(_edit);
            Controls.Add(_prefix);
            // The composite control takes the height of the inner editor.
            Height = _edit.Height;
            _edit.EditValueChanged += OnEditValueChanged;
        }

        public event EventHandler EditorTextChanged;

        public event EventHandler AbsoluteUrlRejected;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        public Garvanex.Controls.CustomRepositoryItem.GarvanexRepositoryItemTextEdit Properties => _edit.Properties;

        public Func<string, string> AbsoluteUrlResolver { get; set; }

        public string SharedPrefix
        {
            get => _prefix.Text;
            // A null prefix is stored as an empty label text.
            set => _prefix.Text = value ?? string.Empty;
        }

        [Bindable(true)]
        public string EditorText
        {
            get => _edit.EditValue as string ?? string.Empty;
            set => _edit.EditValue = value;
        }

        private void OnEditValueChanged(object sender, EventArgs e)
        {
            if (_resolving)
                return;

            var text = EditorText;
            // Only text containing "://" counts as absolute, and it is only checked when a
            // resolver is set.
            if (AbsoluteUrlResolver != null && text.Contains("://"))
            {
                var rest = AbsoluteUrlResolver(text);
                // When the resolver returns null, the typed text stays in the editor and only the
                // rejection event is raised.
                if (rest == null)
                {
                    AbsoluteUrlRejected?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    _resolving = true;
                    try
                    {
                        _edit.EditValue = rest;
                    }
                    finally
                    {
                        _resolving = false;
                    }
                }
            }

            // This runs in every case that is not guarded, including after a rejection or a
            // rewrite. A rewrite therefore raises EditorTextChanged once, for the resolved text.
            EditorTextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

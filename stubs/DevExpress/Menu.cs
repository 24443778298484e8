// Stand-in for the commercial DevExpress WinForms suite (DevExpress.Utils.Menu): menu items and a popup menu
// shown as a WinForms ContextMenuStrip whose entries run the items' Click handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Imitates DevExpress menu classes: each Show builds a fresh WinForms ContextMenuStrip from
    /// the item tree, with a separator before each BeginGroup item except the first entry of its
    /// list. CloseUp is posted to the current synchronization context when the strip closes, and
    /// the strip is disposed after that.
    /// </summary>
    public enum MenuViewType { Menu, Toolbar, RibbonMiniToolbar }

    public class DXMenuItem : Component
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }

        public event EventHandler Click;

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public Image Image { get; set; }
        public bool BeginGroup { get; set; }

        /// <summary>Runs the item as if the user chose it.</summary>
        public virtual void GenerateClickEvent() { if (Enabled) OnClick(); }
        protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Tag = this };
            item.Click += (s, e) => GenerateClickEvent();
            return item;
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        bool _checked;
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { _checked = check; }
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption, null, image)
        {
            _checked = check;
            if (checkedChanged != null) CheckedChanged += checkedChanged;
        }
        public event EventHandler CheckedChanged;
        public bool Checked
        {
            get => _checked;
            set { if (_checked == value) return; _checked = value; CheckedChanged?.Invoke(this, EventArgs.Empty); }
        }
        protected override void OnClick() { Checked = !Checked; base.OnClick(); }
        internal override ToolStripItem CreateToolStripItem()
        {
            var item = (ToolStripMenuItem)base.CreateToolStripItem();
            item.Checked = Checked;
            return item;
        }
    }

    public class DXMenuItemCollection : IEnumerable<DXMenuItem>
    {
        readonly List<DXMenuItem> _items = new List<DXMenuItem>();
        public int Count => _items.Count;
        public DXMenuItem this[int index] => _items[index];
        public void Add(DXMenuItem item) => _items.Add(item);
        public void Remove(DXMenuItem item) => _items.Remove(item);
        public bool Contains(DXMenuItem item) => _items.Contains(item);
        public void Clear() => _items.Clear();
        public IEnumerator<DXMenuItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Tag = this };
            foreach (var child in Items) AddTo(item.DropDownItems, child);
            return item;
        }

        internal static void AddTo(ToolStripItemCollection target, DXMenuItem item)
        {
            if (item.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
            target.Add(item.CreateToolStripItem());
        }
    }

    /// <summary>Draws menus in a look and feel.</summary>
    public interface IDXMenuManager { UserLookAndFeel LookAndFeel { get; } }

    public class SkinMenuManager : IDXMenuManager
    {
        public SkinMenuManager(UserLookAndFeel lookAndFeel) { LookAndFeel = lookAndFeel; }
        public UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>Something a drop-down button can show under itself.</summary>
    public interface IDXDropDownControl
    {
        void Show(IDXMenuManager manager, Control control, Point pos);
    }

    /// <summary>A popup menu: shown as a ContextMenuStrip built from its items.</summary>
    public class DXPopupMenu : DXSubMenuItem, IDXDropDownControl
    {
        ContextMenuStrip _strip;
        public DXPopupMenu() { }
        public DXPopupMenu(IContainer container) { container?.Add(this); }
        public MenuViewType MenuViewType { get; set; }
        public event EventHandler CloseUp;

        public void ShowPopup(Control control, Point pos) => Show(null, control, pos);

        public void Show(IDXMenuManager manager, Control control, Point pos)
        {
            Hide();
            _strip = new ContextMenuStrip();
            foreach (var item in Items) AddTo(_strip.Items, item);
            var strip = _strip;
            var context = System.Threading.SynchronizationContext.Current;
            strip.Closed += (s, e) =>
            {
                if (ReferenceEquals(_strip, strip)) _strip = null;
                // A click closes the strip before the item's Click runs: CloseUp is raised (and the strip
                // disposed) after that, so CloseUp handlers cannot undo what the chosen item needs.
                void Finish(object state) { CloseUp?.Invoke(this, EventArgs.Empty); strip.Dispose(); }
                if (context != null) context.Post(Finish, null); else Finish(null);
            };
            if (control != null) strip.Show(control, pos); else strip.Show(pos);
        }

        void Hide() => _strip?.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Hide(); _strip?.Dispose(); _strip = null; }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Win
{
    /// <summary>An editor with a popup window.</summary>
    public interface IPopupControl
    {
        Form PopupWindow { get; }
    }
}

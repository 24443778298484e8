using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.UserControls
{
    public class GarvanexTextBox : EditorBoxBase
    {
        public GarvanexTextBox()
        {
            TextEdit = new GarvanexTextEdit { Name = "TextEdit" };
            SetEditor(TextEdit);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexTextEdit TextEdit { get; }

        [Browsable(false)]
        public GarvanexTextEdit Edit => TextEdit;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemTextEdit TextEditProperties => TextEdit.Properties;
    }

    public class GarvanexMemoBox : EditorBoxBase
    {
        public GarvanexMemoBox()
        {
            MemoEdit = new GarvanexMemoEdit { Name = "MemoEdit" };
            SetEditor(MemoEdit);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexMemoEdit MemoEdit { get; }

        [Browsable(false)]
        public GarvanexMemoEdit Edit => MemoEdit;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemMemoEdit MemoEditProperties => MemoEdit.Properties;
    }

    public class GarvanexLookupEditBox : EditorBoxBase
    {
        public GarvanexLookupEditBox()
        {
            LookUpEdit = new GarvanexLookupEdit { Name = "LookUpEdit" };
            SetEditor(LookUpEdit);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexLookupEdit LookUpEdit { get; }

        [Browsable(false)]
        public GarvanexLookupEdit Edit => LookUpEdit;
    }

    public class GarvanexLookupEditBox2 : GarvanexLookupEditBox
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemLookUpEdit LookUpEditProperties => LookUpEdit.Properties;
    }

    /// <summary>
    /// Grid lookup settings with instant update and a row limit for the popup.
    /// </summary>
    public class GarvanexRepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEdit
    {
        /// <summary>
        /// Draws the row texts as HTML (&lt;image=N&gt; icons from HtmlImages).
        /// </summary>
        public bool IsHtmlDraw
        {
            get => AllowHtmlDraw == DefaultBoolean.True;
            set => AllowHtmlDraw = value ? DefaultBoolean.True : DefaultBoolean.False;
        }

        public ImageCollection HtmlImages { get; set; }

        public bool IsInstantUpdate { get; set; }

        public int MaxRows { get; set; } = 10;
    }

    public class GarvanexGridLookUpEdit : GridLookUpEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemGridLookUpEdit();

        public new GarvanexRepositoryItemGridLookUpEdit Properties => (GarvanexRepositoryItemGridLookUpEdit)base.Properties;
    }

    public class GarvanexGridLookupEditBox : EditorBoxBase
    {
        public GarvanexGridLookupEditBox()
        {
            GridLookUpEdit = new GarvanexGridLookUpEdit { Name = "GridLookUpEdit" };
            SetEditor(GridLookUpEdit);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexGridLookUpEdit GridLookUpEdit { get; }
    }

    public class GarvanexGridLookupEditBox2 : GarvanexGridLookupEditBox
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemGridLookUpEdit GridLookupEditProperties => GridLookUpEdit.Properties;
    }

    public class GarvanexCheckBox : EditorBoxBase
    {
        public GarvanexCheckBox()
        {
            CheckEdit = new GarvanexCheckEdit { Name = "CheckEdit" };
            SetEditor(CheckEdit);
            IsCaptionVisible = false;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexCheckEdit CheckEdit { get; }

        [Browsable(false)]
        public GarvanexCheckEdit Edit => CheckEdit;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemCheckEdit CheckEditProperties => CheckEdit.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// The check box's text (what validation messages call the field).
        /// </summary>
        [Localizable(true)]
        public new string Caption
        {
            get => CheckEdit.Properties.Caption;
            set => CheckEdit.Properties.Caption = value;
        }

        public bool Checked
        {
            get => CheckEdit.Checked;
            set => CheckEdit.Checked = value;
        }

        public CheckStyles CheckStyle
        {
            get => CheckEdit.Properties.CheckStyle;
            set => CheckEdit.Properties.CheckStyle = value;
        }
    }

    /// <summary>
    /// A text box enabled by a check box in front of it.
    /// </summary>
    public class GarvanexCheckedTextBox : Garvanex.Controls.BaseUserControls.DetailedCheckbox
    {
        public GarvanexCheckedTextBox()
        {
            CheckEdit.AutoSize = true;
            CheckEdit.Dock = DockStyle.Left;
            TextEdit = new GarvanexTextEdit { Name = "TextEdit", Dock = DockStyle.Fill };
            var panel = new Panel { Height = TextEdit.Height, Name = "Panel" };
            panel.Controls.Add(TextEdit);
            panel.Controls.Add(CheckEdit);
            SetEditor(panel);
            CheckEdit.CheckedChanged += (s, e) => TextEdit.Enabled = CheckEdit.Checked;
            TextEdit.Enabled = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexTextEdit TextEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemTextEdit TextEditProperties => TextEdit.Properties;

        public bool Checked
        {
            get => CheckEdit.Checked;
            set => CheckEdit.Checked = value;
        }

        public CheckStyles CheckStyle
        {
            get => CheckEdit.Properties.CheckStyle;
            set => CheckEdit.Properties.CheckStyle = value;
        }
    }

    /// <summary>
    /// A password (and its repetition) enabled by a check box; while the panel is auto-disabled the password
    /// boxes follow the check box.
    /// </summary>
    public class GarvanexCheckedPasswordBox2 : EditorBoxBase
    {
        private bool _isPanelAutoDisabled = true;
        private bool _isReenterPasswordEnabled = true;

        public GarvanexCheckedPasswordBox2()
        {
            CheckEdit = new GarvanexCheckEdit { Name = "CheckEdit", Dock = DockStyle.Top };
            TextEdit = new GarvanexTextEdit { Name = "TextEdit", Dock = DockStyle.Top };
            TextEdit2 = new GarvanexTextEdit { Name = "TextEdit2", Dock = DockStyle.Top };
            TextEdit.Properties.UseSystemPasswordChar = true;
            TextEdit2.Properties.UseSystemPasswordChar = true;

            var panel = new Panel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Name = "Panel" };
            panel.Controls.Add(TextEdit2);
            panel.Controls.Add(TextEdit);
            panel.Controls.Add(CheckEdit);
            SetEditor(panel);

            CheckEdit.CheckedChanged += (s, e) => UpdateEnabled();
            UpdateEnabled();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexCheckEdit CheckEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexTextEdit TextEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexTextEdit TextEdit2 { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemCheckEdit CheckEditProperties => CheckEdit.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemTextEdit TextEdit1Properties => TextEdit.Properties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemTextEdit TextEdit2Properties => TextEdit2.Properties;

        public bool IsPanelAutoDisabled
        {
            get => _isPanelAutoDisabled;
            set { _isPanelAutoDisabled = value; UpdateEnabled(); }
        }

        /// <summary>
        /// Shows the second box for repeating the password.
        /// </summary>
        public bool IsReenterPasswordEnabled
        {
            get => _isReenterPasswordEnabled;
            set { _isReenterPasswordEnabled = value; TextEdit2.Visible = value; }
        }

        private void UpdateEnabled()
        {
            var enabled = !IsPanelAutoDisabled || CheckEdit.Checked;
            TextEdit.Enabled = enabled;
            TextEdit2.Enabled = enabled;
        }
    }

    public class GarvanexDateTimeEdit : DateEdit
    {
    }
}

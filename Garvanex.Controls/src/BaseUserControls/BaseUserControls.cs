using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Controls.UserControls;

namespace Garvanex.Controls.BaseUserControls
{
    /// <summary>
    /// A labelled box whose editor is (or starts with) a check box.
    /// </summary>
    public class DetailedCheckbox : EditorBoxBase
    {
        public DetailedCheckbox()
        {
            CheckEdit = new GarvanexCheckEdit { Name = "CheckEdit" };
            SetEditor(CheckEdit);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexCheckEdit CheckEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemCheckEdit CheckEditProperties => CheckEdit.Properties;
    }

    /// <summary>
    /// A check box in front of another editor (<see cref="Content"/>), which is enabled only while checked.
    /// </summary>
    public class CheckedEditorWrapper : UserControl
    {
        private readonly GarvanexLabel _description = new GarvanexLabel { Dock = DockStyle.Bottom, AutoSize = true, Visible = false, ForeColor = UiGlobals.DisabledTextColor };
        private Control _content;
        private bool _useControlMargin;

        public CheckedEditorWrapper()
        {
            CheckEdit = new GarvanexCheckEdit { Name = "CheckEdit", Dock = DockStyle.Left, AutoSize = true };
            CheckEdit.CheckedChanged += (s, e) => UpdateContentEnabled();
            Controls.Add(CheckEdit);
            Controls.Add(_description);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexCheckEdit CheckEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemCheckEdit CheckEditProperties => CheckEdit.Properties;

        [Localizable(true)]
        public string Caption
        {
            get => CheckEdit.Properties.Caption;
            set => CheckEdit.Properties.Caption = value;
        }

        [Localizable(true)]
        public string Description
        {
            get => _description.Text;
            set => _description.Text = value;
        }

        public bool IsDescriptionVisible
        {
            get => _description.Visible;
            set => _description.Visible = value;
        }

        /// <summary>
        /// Keeps the content's own margin as the space between check box and content.
        /// </summary>
        public bool UseControlMargin
        {
            get => _useControlMargin;
            set { _useControlMargin = value; LayoutContent(); }
        }

        /// <summary>
        /// The editor enabled by the check box.
        /// </summary>
        public Control Content
        {
            get => _content;
            set
            {
                if (_content != null)
                    Controls.Remove(_content);

                _content = value;

                if (_content != null)
                {
                    Controls.Add(_content);
                    _content.BringToFront();
                    LayoutContent();
                }

                UpdateContentEnabled();
            }
        }

        private void LayoutContent()
        {
            if (_content == null)
                return;

            _content.Dock = DockStyle.Fill;
            Padding = UseControlMargin ? new Padding(_content.Margin.Left, 0, 0, 0) : Padding.Empty;
        }

        private void UpdateContentEnabled()
        {
            if (_content != null)
                _content.Enabled = CheckEdit.Checked;
        }
    }

    /// <summary>
    /// A caption above a panel holding any editor.
    /// </summary>
    public class EditorWrapper : GarvanexWrapper
    {
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.UserControls
{
    /// <summary>
    /// A labelled editor: caption above, the editor, a description below. The editor is limited to
    /// <see cref="EditMaximumSize"/> (0 = no limit in that direction).
    /// </summary>
    public abstract class EditorBoxBase : UserControl, IGarvanexControl
    {
        private readonly TableLayoutPanel _table;
        private Size _editMaximumSize;
        private Control _editor;

        protected EditorBoxBase()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);
            CaptionLabel = new GarvanexLabel { AutoSize = true, Margin = new Padding(0, 0, 0, 3), Name = "CaptionLabel" };
            DescriptionLabel = new GarvanexLabel { AutoSize = true, Margin = new Padding(0, 3, 0, 0), ForeColor = UiGlobals.DisabledTextColor, Name = "DescriptionLabel" };

            _table = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 3,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _table.Controls.Add(CaptionLabel, 0, 0);
            _table.Controls.Add(DescriptionLabel, 0, 2);
            Controls.Add(_table);

            IsDescriptionVisible = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        [Browsable(false)]
        public GarvanexLabel CaptionLabel { get; }

        [Browsable(false)]
        public GarvanexLabel DescriptionLabel { get; }

        [Localizable(true)]
        public string Caption
        {
            get => CaptionLabel.Text;
            set
            {
                CaptionLabel.Text = value;
                CaptionLabel.Visible = IsCaptionVisible && !string.IsNullOrEmpty(value);
            }
        }

        [Localizable(true)]
        public string Description
        {
            get => DescriptionLabel.Text;
            set
            {
                DescriptionLabel.Text = value;
                IsDescriptionVisible = !string.IsNullOrEmpty(value);
            }
        }

        private bool _isCaptionVisible = true;

        public bool IsCaptionVisible
        {
            get => _isCaptionVisible;
            set
            {
                _isCaptionVisible = value;
                CaptionLabel.Visible = value && !string.IsNullOrEmpty(Caption);
            }
        }

        private bool _isDescriptionVisible;

        public bool IsDescriptionVisible
        {
            get => _isDescriptionVisible;
            set
            {
                _isDescriptionVisible = value;
                DescriptionLabel.Visible = value;
            }
        }

        public Size EditMaximumSize
        {
            get => _editMaximumSize;
            set
            {
                _editMaximumSize = value;
                if (_editor != null)
                    _editor.MaximumSize = value;
            }
        }

        /// <summary>
        /// Reports the preferred size of the content (caption, editor, description) rather than the current size.
        /// </summary>
        public bool OverridePreferredSize { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return OverridePreferredSize || AutoSize ? _table.GetPreferredSize(proposedSize) : base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Puts the editor between caption and description.
        /// </summary>
        protected void SetEditor(Control editor)
        {
            if (_editor != null)
                _table.Controls.Remove(_editor);

            _editor = editor;
            editor.Dock = DockStyle.Top;
            editor.Margin = Padding.Empty;
            editor.MaximumSize = _editMaximumSize;
            _table.Controls.Add(editor, 0, 1);
        }
    }
}

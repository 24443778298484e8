/*
 * Builds a composite picker field and two wrappers around it. The field is a read-only
 * GarvanexIconTextEdit that fills the control, with a GarvanexSimpleButton docked on its right.
 * One wrapper is an EditorBoxBase variant that adds the caption and description; the other drops
 * the caption for use in cells. The wrappers keep no state of their own: every property forwards
 * to the inner control, so IsButtonVisible, ButtonText and ReadOnly on a box all end on the same
 * SimpleButton. The edit is read-only from construction, which leaves the button as the only way
 * to change the shown object.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Controls.Helpers;

namespace Garvanex.Controls.UserControls
{
    /// <summary>
    /// A read-only icon text edit (showing a picked object) with a button beside it that opens the picker.
    /// </summary>
    public class GarvanexIconTextEditButton : UserControl, IGarvanexControl
    {
        /// <summary>
        /// Kept apart from SimpleButton.Visible because a WinForms control reports Visible as false
        /// while its parent isn't shown, which would make the getter wrong before the form appears.
        /// </summary>
        private bool _isButtonVisible = true;

        public GarvanexIconTextEditButton()
        {
            GarvanexControlProperties = new GarvanexControlProperties(this);

            IconTextEdit = new GarvanexIconTextEdit { Name = "IconTextEdit", Dock = DockStyle.Fill };
            IconTextEdit.Properties.ReadOnly = true;

            // 28 is also the width ButtonText falls back to for empty text.
            SimpleButton = new GarvanexSimpleButton { Name = "SimpleButton", Dock = DockStyle.Right, Text = "...", Width = 28 };

            // Docking lays out children from the last added to the first, so the button claims the
            // right edge before the fill edit takes what remains; swapping these two adds changes
            // the layout.
            Controls.Add(IconTextEdit);
            Controls.Add(SimpleButton);
            // Matches the control's height to the edit's, so the button is no taller than the
            // edit.
            Height = IconTextEdit.Height;
        }

        /// <summary>
        /// Content makes the designer write out the nested object's own properties rather than a
        /// reference to it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IGarvanexControlProperties GarvanexControlProperties { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexIconTextEdit IconTextEdit { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexSimpleButton SimpleButton { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemIconTextEdit IconTextEditProperties => IconTextEdit.Properties;

        /// <summary>
        /// Space between the edit and the button.
        /// </summary>
        public Padding ButtonPadding
        {
            get => SimpleButton.Margin;
            set
            {
                SimpleButton.Margin = value;
                // The control's right padding takes the margin's Left value, e.g. Left 4 gives
                // Padding(0, 0, 4, 0); the other sides of the margin are kept only in Margin.
                Padding = new Padding(0, 0, value.Left, 0);
            }
        }

        public bool IsButtonVisible
        {
            get => _isButtonVisible;
            set
            {
                _isButtonVisible = value;
                SimpleButton.Visible = value;
            }
        }

        public string ButtonText
        {
            get => SimpleButton.Text;
            set
            {
                SimpleButton.Text = value;
                // The width follows the text: null or empty goes back to 28, otherwise it is the
                // measured text width plus 16, so text measuring 40 gives 56.
                SimpleButton.Width = string.IsNullOrEmpty(value) ? 28 : TextRenderer.MeasureText(value, SimpleButton.Font).Width + 16;
            }
        }
    }

    /// <summary>
    /// <see cref="GarvanexIconTextEditButton"/> with caption and description.
    /// </summary>
    public class GarvanexIconEditBox : EditorBoxBase
    {
        public GarvanexIconEditBox()
        {
            GarvanexIconTextEditButton = new GarvanexIconTextEditButton { Name = "GarvanexIconTextEditButton" };
            SetEditor(GarvanexIconTextEditButton);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexIconTextEditButton GarvanexIconTextEditButton { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GarvanexRepositoryItemIconTextEdit IconTextEditProperties => GarvanexIconTextEditButton.IconTextEditProperties;

        public Size IconTextEditButtonMaximumSize
        {
            get => GarvanexIconTextEditButton.MaximumSize;
            set => GarvanexIconTextEditButton.MaximumSize = value;
        }

        public bool IsButtonVisible
        {
            get => GarvanexIconTextEditButton.IsButtonVisible;
            set => GarvanexIconTextEditButton.IsButtonVisible = value;
        }

        public string ButtonText
        {
            get => GarvanexIconTextEditButton.ButtonText;
            set => GarvanexIconTextEditButton.ButtonText = value;
        }

        /// <summary>
        /// Read-only disables the picker button, so the shown object cannot be changed.
        /// </summary>
        public bool ReadOnly
        {
            // Only the button is toggled, because the edit is already read-only; disabling the
            // button is what locks the value, and ReadOnly is true exactly while the button is
            // disabled.
            get => !GarvanexIconTextEditButton.SimpleButton.Enabled;
            set => GarvanexIconTextEditButton.SimpleButton.Enabled = !value;
        }
    }

    /// <summary>
    /// An icon edit with button, without caption (for table cells).
    /// </summary>
    public class GarvanexIconBox : GarvanexIconEditBox
    {
        public GarvanexIconBox()
        {
            // Hides the caption that the base box provides.
            IsCaptionVisible = false;
        }
    }
}

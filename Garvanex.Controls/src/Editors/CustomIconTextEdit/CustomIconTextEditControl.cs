/*
 * Adds an optional icon to a text editor through a PictureBox that is docked inside it. Image and
 * alignment live on the Garvanex repository item. Whenever the properties change,
 * OnPropertiesChanged copies the image, visibility, side and width onto the PictureBox, so it
 * always reflects the current repository settings.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.CustomRepositoryItem;

namespace Garvanex.Controls.Editors.CustomIconTextEdit
{
    public enum ImageHorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// A text edit with an icon inside, left or right of the text (Properties.Image).
    /// </summary>
    public class CustomIconTextEditControl : TextEdit
    {
        /// <summary>
        /// Hidden until an image is set; 20 is the width used for left and right placement.
        /// </summary>
        private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 20, SizeMode = PictureBoxSizeMode.CenterImage, Visible = false };

        public CustomIconTextEditControl()
        {
            Controls.Add(_icon);
            // Sending the icon to the back puts it last in the child order, so it is docked before
            // the other children and keeps its strip.
            _icon.SendToBack();
        }

        /// <summary>
        /// The Properties getter below depends on this item type for its cast.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem() => new GarvanexRepositoryItemIconTextEdit();

        public new GarvanexRepositoryItemIconTextEdit Properties => (GarvanexRepositoryItemIconTextEdit)base.Properties;

        /// <summary>
        /// The icon shown in the editor (the same as Properties.Image).
        /// </summary>
        public Image Image
        {
            get => Properties.Image;
            set => Properties.Image = value;
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();

            if (_icon == null)
                return;

            _icon.Image = Properties.Image;
            // Without an image the icon is hidden and takes up no space.
            _icon.Visible = Properties.Image != null;
            // Only Right docks the icon on the right; Default, Left and Center all dock it on the
            // left.
            _icon.Dock = Properties.ImageHorizontalAlignment == ImageHorizontalAlignment.Right ? DockStyle.Right : DockStyle.Left;
            // For Center, the icon is as wide as the editor at the moment the properties change,
            // and the image is centred in that space.
            _icon.Width = Properties.ImageHorizontalAlignment == ImageHorizontalAlignment.Center ? Width : 20;
        }
    }
}

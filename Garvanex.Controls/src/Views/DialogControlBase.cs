using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;

// In namespace Garvanex: the administration client's dialogs derive from it without importing Garvanex.Views.
namespace Garvanex
{
    /// <summary>
    /// Base of dialog views: the content goes into <see cref="Panel"/>; below it a footer with a panel for
    /// extra commands on the left (<see cref="LeftCommandPanel"/>) and OK / Cancel on the right.
    /// </summary>
    public class DialogControlBase : GarvanexXtraView
    {
        protected GarvanexSimpleButton _okButton;
        protected GarvanexSimpleButton _cancelButton;

        public DialogControlBase()
        {
            Panel = new GarvanexPanel { Dock = DockStyle.Fill, Name = "Panel", BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };
            var footer = new GarvanexViewFooterControl { Dock = DockStyle.Bottom, Name = "Footer" };
            LeftCommandPanel = new Panel { Dock = DockStyle.Left, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Name = "LeftCommandPanel" };

            _cancelButton = new GarvanexSimpleButton { Name = "_cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Margin = new Padding(4, 8, 8, 8) };
            _okButton = new GarvanexSimpleButton { Name = "_okButton", Text = "OK", DialogResult = DialogResult.OK, Margin = new Padding(4, 8, 4, 8) };
            footer.AddButtonRow(_cancelButton, _okButton);
            footer.Controls.Add(LeftCommandPanel);

            Controls.Add(Panel);
            Controls.Add(footer);
            Size = new Size(640, 480);
        }

        /// <summary>
        /// The content of the dialog.
        /// </summary>
        protected GarvanexPanel Panel { get; }

        /// <summary>
        /// Commands shown at the left of the footer.
        /// </summary>
        protected Panel LeftCommandPanel { get; }
    }
}

namespace Garvanex.Shell.Views.Common
{
    partial class SelectorBaseView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._caption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._contentPanel = new System.Windows.Forms.Panel();
            this._buttons = new System.Windows.Forms.FlowLayoutPanel();
            this._cancelButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._okButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._buttons.SuspendLayout();
            this.SuspendLayout();
            //
            // _caption
            //
            this._caption.AutoSize = true;
            this._caption.Dock = System.Windows.Forms.DockStyle.Top;
            this._caption.Name = "_caption";
            //
            // _contentPanel
            //
            this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._contentPanel.Name = "_contentPanel";
            //
            // _buttons
            //
            this._buttons.AutoSize = true;
            this._buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._buttons.Controls.Add(this._cancelButton);
            this._buttons.Controls.Add(this._okButton);
            this._buttons.Name = "_buttons";
            //
            // _cancelButton
            //
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(90, 26);
            //
            // _okButton
            //
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(90, 26);
            //
            // SelectorBaseView
            //
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._buttons);
            this.Controls.Add(this._caption);
            this.Name = "SelectorBaseView";
            this.Size = new System.Drawing.Size(420, 480);
            this._buttons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Garvanex.Controls.Controls.GarvanexLabel _caption;
        private System.Windows.Forms.Panel _contentPanel;
        private System.Windows.Forms.FlowLayoutPanel _buttons;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _cancelButton;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _okButton;
    }
}

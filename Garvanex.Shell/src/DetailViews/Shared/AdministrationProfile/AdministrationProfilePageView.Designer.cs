namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    partial class AdministrationProfilePageView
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
            this._permissions = new System.Windows.Forms.CheckedListBox();
            this.Panel.SuspendLayout();
            this.SuspendLayout();
            //
            // _permissions
            //
            this._permissions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._permissions.CheckOnClick = true;
            this._permissions.Dock = System.Windows.Forms.DockStyle.Top;
            this._permissions.IntegralHeight = false;
            this._permissions.Name = "_permissions";
            this._permissions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Permissions_ItemCheck);
            //
            // Panel
            //
            this.Panel.Controls.Add(this._permissions);
            //
            // AdministrationProfilePageView
            //
            this.Name = "AdministrationProfilePageView";
            this.Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckedListBox _permissions;
    }
}

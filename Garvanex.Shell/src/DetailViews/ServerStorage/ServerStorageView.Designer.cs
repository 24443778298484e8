namespace Garvanex.Shell.Views.DetailViews.ServerStorage
{
    public partial class ServerStorageView
    {
        #region IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ServerStorageView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "ServerStorageView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private Fields
        private System.ComponentModel.IContainer components;
        #endregion
    }
}

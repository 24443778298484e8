namespace Garvanex.Shell.Views
{
    partial class MultiDetailPageView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiDetailPageView));
            this.SuspendLayout();
            // 
            // LeftCommandPanel
            // 
            resources.ApplyResources(this.LeftCommandPanel, "LeftCommandPanel");
            // 
            // MultiDetailPageView
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MultiDetailPageView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

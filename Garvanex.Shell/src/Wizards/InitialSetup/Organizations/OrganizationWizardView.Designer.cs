namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    partial class OrganizationWizardView
    {
        private global::System.ComponentModel.IContainer components = null;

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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Garvanex.Shell.Views.Wizards.InitialSetup.Organizations.OrganizationWizardView));
            this.SuspendLayout();
            //
            // LeftCommandPanel
            //
            resources.ApplyResources(this.LeftCommandPanel, "LeftCommandPanel");
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "OrganizationWizardView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    partial class PortalLinkedResourceEditor
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((global::System.ComponentModel.ISupportInitialize)base.IconTextEditProperties).BeginInit();
            base.SuspendLayout();
            // 
            // PortalLinkedResourceEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            base.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.CommandButton;
            this.MinimumSize = new System.Drawing.Size(0, 30);
            this.Name = "PortalLinkedResourceEditor";
            this.Size = new System.Drawing.Size(0, 30);
            ((global::System.ComponentModel.ISupportInitialize)base.IconTextEditProperties).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        #endregion
    }
}
